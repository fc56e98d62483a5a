using System;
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
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Cloud
{
    /// <summary>
    /// The CSV, JSON and XML file sources of Azure Blob (Azurite), Amazon S3 (s3rver) and SFTP
    /// (sshd), each reading a file it finds through its storage connection manager.
    /// </summary>
    public class CloudFileSourceTests
    {
        public const string AzureConnStr = "AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndPoint=http://127.0.0.1:10000/devstoreaccount1;QueueEndPoint=http://127.0.0.1:10001/devstoreaccount1;TableEndPoint=http://127.0.0.1:10002/devstoreaccount1;DefaultEndpointsProtocol=http";
        public const string S3ConnStr = "ServiceType=S3;AccessKey=S3RVER;SecretKey=S3RVER;ServiceUrl=http://127.0.0.1:4568;ForcePathStyle=True";
        public const string SftpConnStr = "Server=127.0.0.1;Port=2222;User=telritorsftp;Password=TelriTor-Sftp1";

        const string Csv = "Id,Name\n1,Ada\n2,Alan\n";
        const string Json = "{ \"rows\": [ { \"Id\": 1, \"Name\": \"Ada\" }, { \"Id\": 2, \"Name\": \"Alan\" } ] }";
        const string Xml = "<rows><row><Id>1</Id><Name>Ada</Name></row><row><Id>2</Id><Name>Alan</Name></row></rows>";

        /// <summary>
        /// A connection manager of the service with a new folder (container, bucket or remote
        /// directory) holding the file; gives the file's path as the source names it.
        /// </summary>
        public static string PutFile(string service, string file, string content, out ConnectionManager cm)
        {
            string folder = "h31" + Guid.NewGuid().ToString("N").Substring(0, 10);
            ICloudStorageConnection conn;
            ICloudStorageHelper helper;
            if (service == "Azure")
            {
                cm = Connection(new AzureStorageConnectionManager(), AzureConnStr);
                conn = new AzureStorageConnection { ConnectionString = AzureConnStr };
                helper = new AzureStorageHelper();
                helper.CreateBucket(conn, new FileSpecs(folder), false);
            }
            else if (service == "Amazon")
            {
                cm = Connection(new AmazonStorageConnectionManager(), S3ConnStr);
                conn = new AmazonStorageConnection { ConnectionString = S3ConnStr };
                helper = new AmazonStorageHelper();
                helper.CreateBucket(conn, new FileSpecs(folder), false);
            }
            else
            {
                cm = Connection(new SecureFtpConnectionManager(), SftpConnStr);
                conn = new FtpStorageConnection { ConnectionString = SftpConnStr };
                helper = new FtpStorageHelper();
                folder = "/home/telritorsftp/" + folder;
            }
            if (content != null)
                helper.CreateNewFile(conn, new FileSpecs(folder + "/" + file), content);
            return folder + "/" + file;
        }

        public static ConnectionManager Connection(DtsBaseConnection manager, string connStr)
        {
            var cm = new ConnectionManager(manager.GetType().Name) { Name = "Storage", InnerObject = manager };
            cm.ConnectionString = connStr;
            return cm;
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
        public void RowsOfTheStoredFile_GoIntoTheBuffer(string service, Type sourceType, string file, string content, string filter)
        {
            string path = PutFile(service, file, content, out var cm);
            var flow = new FlowHarness();
            var source = (JsonParserBase)typeof(FlowHarness).GetMethod("Add").MakeGenericMethod(sourceType).Invoke(flow, new object[] { "Source", filter == "" ? new object[] { "DirectPath", path } : new object[] { "DirectPath", path, "Filter", filter } });
            source.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = cm;
            source.ReinitializeMetaData();

            var buffer = flow.Prime(source);

            var output = source.ComponentMetaData.OutputCollection[0];
            var rows = FlowHarness.Rows(output, buffer, (DtsBufferManager)source.BufferManager);
            Assert.Equal(new[] { "1 Ada " + file, "2 Alan " + file }, rows.Select(r => r["Id"] + " " + r["Name"] + " " + r["File Name"]));
        }
    }
}
