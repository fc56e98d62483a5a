using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Azure.Storage;
using TelriTor.Common;
using TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager;
using TelriTor.PowerPack.Task.AzureStorageTask;
using Xunit;
using static TelriTor.Tests.PowerPack.Cloud.CloudTaskHarness;

namespace TelriTor.Tests.PowerPack.Cloud
{
    /// <summary>
    /// The Azure Blob Storage Task against Azurite on 127.0.0.1:10000 (started by .ci/run), through
    /// an Azure Storage connection manager as the host hands it over.
    /// </summary>
    public class AzureStorageTaskTests
    {
        // Azurite's documented development account.
        const string ConnStr = "AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndPoint=http://127.0.0.1:10000/devstoreaccount1;DefaultEndpointsProtocol=http";

        readonly AzureStorageConnection _conn = new AzureStorageConnection { ConnectionString = ConnStr };
        readonly AzureStorageHelper _helper = new AzureStorageHelper();
        readonly Variables _vars = Variables();
        readonly Events _events = new Events();

        string NewContainer()
        {
            string name = NewName("c");
            _helper.CreateBucket(_conn, new FileSpecs(name), false);
            return name;
        }

        string[] Keys(string path) => _helper.GetBlobInfoList(_conn, new FileSpecs(path)).Select(b => b.Key).OrderBy(k => k).ToArray();

        void Run(AzureStorageAction action, string source, string target = null)
        {
            var task = new AzureStorageTask { StorageAction = action, SourcePathValue = source, TargetPathValue = target, ResultVariable = "User::Result" };
            task.SourceStorageConnection = task.TargetStorageConnection = "Blob";
            var conns = Connections(Connection("Blob", new AzureStorageConnectionManager(), ConnStr));
            var result = (DTSExecResult)RunBehindCheck(task, "ExecuteStorageAction", conns, _vars, _events);
            Assert.True(result == DTSExecResult.Success, string.Join("\n", _events.Errors));
        }

        [Fact]
        public void Upload_PutsMatchingLocalFilesIntoFolder()
        {
            string cont = NewContainer();
            string dir = LocalFolder("a.csv", "b.csv", "c.txt");

            Run(AzureStorageAction.UploadBlob, Path.Combine(dir, "*.csv"), cont + "/in/");

            Assert.Equal(new[] { "in/a.csv", "in/b.csv" }, Keys(cont + "/in/*"));
        }

        [Fact]
        public void Download_WritesBlobIntoLocalFolder()
        {
            string cont = NewContainer();
            _helper.CreateNewFile(_conn, new FileSpecs(cont + "/out/data.txt"), "hello blob");
            string dir = LocalFolder();

            Run(AzureStorageAction.DownloadBlob, cont + "/out/data.txt", dir + "/");

            Assert.Equal("hello blob", File.ReadAllText(Path.Combine(dir, "data.txt")));
        }

        [Fact]
        public void List_PutsBlobTableIntoResultVariable()
        {
            string cont = NewContainer();
            _helper.CreateNewFile(_conn, new FileSpecs(cont + "/f/a.txt"), "a");
            _helper.CreateNewFile(_conn, new FileSpecs(cont + "/f/b.txt"), "bb");

            Run(AzureStorageAction.GetBlobAndContainerCount, cont + "/f/*.txt");

            var table = (DataTable)_vars["User::Result"].Value;
            Assert.Equal(new[] { "f/a.txt", "f/b.txt" }, table.Rows.Cast<DataRow>().Select(r => (string)r["FileName"]).OrderBy(k => k));
            Assert.Equal(2L, table.Rows.Cast<DataRow>().Single(r => (string)r["ShortName"] == "b.txt")["FileSize"]);
        }

        [Theory]
        [InlineData(AzureStorageAction.GetBlobPath, "f/new.txt")]
        [InlineData(AzureStorageAction.GetBlobPathOldest, "f/old.txt")]
        public void LatestOrOldest_SortsByModifiedDate(AzureStorageAction action, string expected)
        {
            string cont = NewContainer();
            _helper.CreateNewFile(_conn, new FileSpecs(cont + "/f/old.txt"), "1");
            Thread.Sleep(1100);
            _helper.CreateNewFile(_conn, new FileSpecs(cont + "/f/new.txt"), "2");

            Run(action, cont + "/f/*.txt");

            Assert.Equal(expected, _vars["User::Result"].Value);
        }

        [Fact]
        public void Delete_RemovesMatchingBlobsOnly()
        {
            string cont = NewContainer();
            foreach (var f in new[] { "a.csv", "b.csv", "c.txt" })
                _helper.CreateNewFile(_conn, new FileSpecs(cont + "/d/" + f), f);

            Run(AzureStorageAction.DeleteBlob, cont + "/d/*.csv");

            Assert.Equal(new[] { "d/c.txt" }, Keys(cont + "/d/*"));
        }

        [Theory]
        [InlineData(AzureStorageAction.CopyBlob, true)]
        [InlineData(AzureStorageAction.MoveBlob, false)]
        public void CopyOrMove_PutsBlobIntoTargetFolder(AzureStorageAction action, bool sourceKept)
        {
            string src = NewContainer(), tgt = NewContainer();
            _helper.CreateNewFile(_conn, new FileSpecs(src + "/a.txt"), "copied");

            Run(action, src + "/a.txt", tgt + "/into/");

            Assert.Equal(sourceKept ? new[] { "a.txt" } : new string[0], Keys(src + "/*"));
            Assert.Equal("copied", new StreamReader(_helper.GetReadStream(_conn, new FileSpecs(tgt + "/into/a.txt"), false)).ReadToEnd());
        }

        [Theory]
        [InlineData(AzureStorageAction.GetBlobSize, 5L)]
        [InlineData(AzureStorageAction.GetBlobContent, "hello")]
        public void BlobProperty_GoesIntoResultVariable(AzureStorageAction action, object expected)
        {
            string cont = NewContainer();
            _helper.CreateNewFile(_conn, new FileSpecs(cont + "/p.txt"), "hello");

            Run(action, cont + "/p.txt");

            Assert.Equal(expected, _vars["User::Result"].Value);
        }
    }
}
