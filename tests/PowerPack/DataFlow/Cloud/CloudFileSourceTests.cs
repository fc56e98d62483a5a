using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Storage;
using TelriTor.Azure.Storage;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.IO.Ftp;
using TelriTor.PowerPack.Adapter.AmazonCsvSource;
using TelriTor.PowerPack.Adapter.AzureCsvSource;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Adapter.SecureFtpCsvSource;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Cloud
{
    /// <summary>
    /// The CSV, JSON and XML file sources of Azure Blob (Azurite), Amazon S3 (s3rver) and SFTP
    /// (sshd) or FTP (vsftpd), each reading files it finds through its storage connection manager.
    /// </summary>
    public class CloudFileSourceTests
    {
        /// <summary>
        /// These point at the local Azurite on ports 10000 to 10002, s3rver on 4568, sshd on 2222
        /// and vsftpd on 2121. Every test needs them running.
        /// </summary>
        public const string AzureConnStr = "AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndPoint=http://127.0.0.1:10000/devstoreaccount1;QueueEndPoint=http://127.0.0.1:10001/devstoreaccount1;TableEndPoint=http://127.0.0.1:10002/devstoreaccount1;DefaultEndpointsProtocol=http";
        public const string S3ConnStr = "ServiceType=S3;AccessKey=S3RVER;SecretKey=S3RVER;ServiceUrl=http://127.0.0.1:4568;ForcePathStyle=True";
        public const string SftpConnStr = "Server=127.0.0.1;Port=2222;User=telritorsftp;Password=TelriTor-Sftp1";
        /// <summary>
        /// Plain FTP uses the same account as SFTP, with no encryption.
        /// </summary>
        public const string FtpConnStr = "Protocol=Ftp;EncryptionMode=None;Server=127.0.0.1;Port=2121;User=telritorsftp;Password=TelriTor-Sftp1";

        const string Csv = "Id,Name\n1,Ada\n2,Alan\n";
        const string Json = "{ \"rows\": [ { \"Id\": 1, \"Name\": \"Ada\" }, { \"Id\": 2, \"Name\": \"Alan\" } ] }";
        const string Xml = "<rows><row><Id>1</Id><Name>Ada</Name></row><row><Id>2</Id><Name>Alan</Name></row></rows>";

        /// <summary>
        /// A new folder (container, bucket or remote directory) of the service, its connection
        /// manager, and the storage connection and helper that put files into it.
        /// </summary>
        public static string NewFolder(string service, out ConnectionManager cm, out ICloudStorageConnection conn, out ICloudStorageHelper helper)
        {
            // Each call gets a fresh name, so tests never see each other's files. The name is
            // "h31" plus 10 hex characters of a GUID, 13 characters in all, lowercase letters and
            // digits only, as container and bucket names require.
            string folder = "h31" + Guid.NewGuid().ToString("N").Substring(0, 10);
            if (service == "Azure")
            {
                cm = Connection(new AzureStorageConnectionManager(), AzureConnStr);
                conn = new AzureStorageConnection { ConnectionString = AzureConnStr };
                helper = new AzureStorageHelper();
            }
            else if (service == "Amazon")
            {
                cm = Connection(new AmazonStorageConnectionManager(), S3ConnStr);
                conn = new AmazonStorageConnection { ConnectionString = S3ConnStr };
                helper = new AmazonStorageHelper();
            }
            else
            {
                // Any service other than Azure or Amazon goes here: "Ftp" picks plain FTP, and
                // every other value picks SFTP.
                string connStr = service == "Ftp" ? FtpConnStr : SftpConnStr;
                cm = Connection(new SecureFtpConnectionManager(), connStr);
                conn = new FtpStorageConnection { ConnectionString = connStr };
                helper = new FtpStorageHelper();
                // For FTP no bucket is created here. The path is absolute under the account's
                // home, for example "/home/telritorsftp/h31…/".
                return "/home/telritorsftp/" + folder + "/";
            }
            // Creates the container or bucket. The returned path is relative to the account, for
            // example "h31abcdef0123/".
            helper.CreateBucket(conn, new FileSpecs(folder), false);
            return folder + "/";
        }

        static string PutFile(string service, string file, string content, out ConnectionManager cm)
        {
            string folder = NewFolder(service, out cm, out var conn, out var helper);
            helper.CreateNewFile(conn, new FileSpecs(folder + file), content);
            return folder + file;
        }

        public static ConnectionManager Connection(DtsBaseConnection manager, string connStr)
        {
            // Wraps the connection manager in a runtime ConnectionManager, which components find
            // through their RuntimeConnectionCollection. The name is "Storage" for every service.
            var cm = new ConnectionManager(manager.GetType().Name) { Name = "Storage", InnerObject = manager };
            cm.ConnectionString = connStr;
            return cm;
        }

        static JsonParserBase Source(FlowHarness flow, Type sourceType, ConnectionManager cm, params object[] props)
        {
            var source = (JsonParserBase)typeof(FlowHarness).GetMethod("Add").MakeGenericMethod(sourceType).Invoke(flow, new object[] { "Source", props });
            source.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = cm;
            // This reads the stored file to build the output columns, so the file must exist
            // before Source is called. The missing-file test changes the path only afterwards.
            source.ReinitializeMetaData();
            return source;
        }

        static IEnumerable<string> Rows(FlowHarness flow, JsonParserBase source)
        {
            var buffer = flow.Prime(source);
            var rows = FlowHarness.Rows(source.ComponentMetaData.OutputCollection[0], buffer, (DtsBufferManager)source.BufferManager);
            // Each row's values are joined by spaces, for example "1 Ada data.csv", where the last
            // value is the File Name column.
            return rows.Select(r => string.Join(" ", r.Values));
        }

        [Theory]
        [InlineData("Azure", typeof(TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSource), "data.csv", Csv, "")]
        [InlineData("Azure", typeof(TelriTor.PowerPack.Adapter.AzureJsonSource.AzureJsonSource), "data.json", Json, "$.rows[*]")]
        [InlineData("Azure", typeof(TelriTor.PowerPack.Adapter.AzureXmlSource.AzureXmlSource), "data.xml", Xml, "$.rows.row[*]")]
        [InlineData("Amazon", typeof(TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSource), "data.csv", Csv, "")]
        [InlineData("Amazon", typeof(TelriTor.PowerPack.Adapter.AmazonJsonSource.AmazonJsonSource), "data.json", Json, "$.rows[*]")]
        [InlineData("Amazon", typeof(TelriTor.PowerPack.Adapter.AmazonXmlSource.AmazonXmlSource), "data.xml", Xml, "$.rows.row[*]")]
        [InlineData("SecureFtp", typeof(TelriTor.PowerPack.Adapter.SecureFtpCsvSource.SecureFtpCsvSource), "data.csv", Csv, "")]
        [InlineData("SecureFtp", typeof(TelriTor.PowerPack.Adapter.SecureFtpJsonSource.SecureFtpJsonSource), "data.json", Json, "$.rows[*]")]
        [InlineData("SecureFtp", typeof(TelriTor.PowerPack.Adapter.SecureFtpXmlSource.SecureFtpXmlSource), "data.xml", Xml, "$.rows.row[*]")]
        [InlineData("Ftp", typeof(TelriTor.PowerPack.Adapter.SecureFtpCsvSource.SecureFtpCsvSource), "data.csv", Csv, "")]
        public void RowsOfTheStoredFile_GoIntoTheBuffer(string service, Type sourceType, string file, string content, string filter)
        {
            string path = PutFile(service, file, content, out var cm);
            var flow = new FlowHarness();
            // CSV takes no filter. The JSON and XML rows need a path to their repeated element,
            // and the XML is filtered with the same $-path syntax.
            var source = Source(flow, sourceType, cm, filter == "" ? new object[] { "DirectPath", path } : new object[] { "DirectPath", path, "Filter", filter });

            // The source appends File Name after the file's own columns.
            Assert.Equal(new[] { "Id", "Name", "File Name" }, source.ComponentMetaData.OutputCollection[0].OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name));
            Assert.Equal(new[] { "1 Ada " + file, "2 Alan " + file }, Rows(flow, source));
        }

        [Theory]
        [InlineData("Azure", typeof(AzureCsvSource))]
        [InlineData("Amazon", typeof(AmazonCsvSource))]
        [InlineData("SecureFtp", typeof(SecureFtpCsvSource))]
        public void APattern_ReadsEveryMatchingFileOfTheFolder(string service, Type sourceType)
        {
            string folder = NewFolder(service, out var cm, out var conn, out var helper);
            helper.CreateNewFile(conn, new FileSpecs(folder + "a.csv"), Csv);
            helper.CreateNewFile(conn, new FileSpecs(folder + "b.csv"), "Id,Name\n3,Grace\n");
            // c.txt does not match *.csv, so its row must not appear.
            helper.CreateNewFile(conn, new FileSpecs(folder + "c.txt"), "Id,Name\n4,Linus\n");
            var flow = new FlowHarness();
            var source = Source(flow, sourceType, cm, "DirectPath", folder + "*.csv");

            // Sorted so the check does not depend on the order in which the storage lists files.
            Assert.Equal(new[] { "1 Ada a.csv", "2 Alan a.csv", "3 Grace b.csv" }, Rows(flow, source).OrderBy(r => r));
        }

        [Fact]
        public void WithoutAHeaderRow_ColumnsAreNumberedAndTheFirstLineIsARow()
        {
            string path = PutFile("Azure", "data.csv", Csv, out var cm);
            var flow = new FlowHarness();
            var source = Source(flow, typeof(AzureCsvSource), cm, "DirectPath", path, "HasColumnHeaderRow", false);

            // Without a header row the columns are named Column1 and Column2, and the line
            // "Id,Name" becomes the first row.
            Assert.Equal(new[] { "Column1", "Column2", "File Name" }, source.ComponentMetaData.OutputCollection[0].OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name));
            Assert.Equal(new[] { "Id Name data.csv", "1 Ada data.csv", "2 Alan data.csv" }, Rows(flow, source));
        }

        // The file goes missing after the columns were read from it; the read reports it as the
        // storage does.
        [Theory]
        [InlineData("Azure", typeof(AzureCsvSource), "gone.csv", "The specified blob does not exist")]
        [InlineData("Azure", typeof(AzureCsvSource), "nocontainer1/data.csv", "The specified container does not exist")]
        [InlineData("Amazon", typeof(AmazonCsvSource), "gone.csv", "The specified key does not exist")]
        [InlineData("Amazon", typeof(AmazonCsvSource), "nobucket1/data.csv", "The specified bucket does not exist")]
        [InlineData("SecureFtp", typeof(SecureFtpCsvSource), "gone.csv", "Remote file not found")]
        [InlineData("SecureFtp", typeof(SecureFtpCsvSource), "/home/telritorsftp/nofolder1/data.csv", "Remote file not found")]
        public void AMissingFileOrFolder_IsReportedAsTheStorageReportsIt(string service, Type sourceType, string missing, string message)
        {
            string path = PutFile(service, "data.csv", Csv, out var cm);
            var flow = new FlowHarness();
            var source = Source(flow, sourceType, cm, "DirectPath", path);
            // This is the folder part including the trailing slash, for example "h31…/" out of
            // "h31…/data.csv".
            string folder = path.Substring(0, path.LastIndexOf('/') + 1);
            // A missing value containing a slash is a full path into a container, bucket or folder
            // that was never created. Otherwise it names an absent file in the existing folder.
            source.ComponentMetaData.CustomPropertyCollection["DirectPath"].Value = missing.Contains("/") ? missing : folder + missing;

            // ToList enumerates the rows inside the lambda, so any deferred read also throws
            // there.
            var ex = Assert.ThrowsAny<Exception>(() => Rows(flow, source).ToList());
            Assert.Contains(message, ex.Message);
        }
    }
}
