using System.Data;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.Task.AmazonStorageTask;
using Xunit;
using static TelriTor.Tests.PowerPack.Cloud.CloudTaskHarness;

namespace TelriTor.Tests.PowerPack.Cloud
{
    /// <summary>
    /// The Amazon S3 Storage Task against the S3-compatible server s3rver on 127.0.0.1:4568
    /// (started by .ci/run), through an Amazon Storage connection manager.
    /// </summary>
    public class AmazonStorageTaskTests
    {
        const string ConnStr = "ServiceType=S3;AccessKey=S3RVER;SecretKey=S3RVER;ServiceUrl=http://127.0.0.1:4568;ForcePathStyle=True";

        readonly AmazonStorageConnection _conn = new AmazonStorageConnection { ConnectionString = ConnStr };
        readonly AmazonStorageHelper _helper = new AmazonStorageHelper();
        readonly Variables _vars = Variables();
        readonly Events _events = new Events();

        string NewBucket(params string[] keys)
        {
            string name = NewName("b");
            _helper.CreateBucket(_conn, new FileSpecs(name), false);
            foreach (var key in keys)
                _helper.CreateNewFile(_conn, new FileSpecs(name + "/" + key), "content of " + key);
            return name;
        }

        string[] Keys(string path) => _helper.GetBlobInfoList(_conn, new FileSpecs(path)).Select(b => b.Key).OrderBy(k => k).ToArray();

        void Run(AmazonStorageAction action, string source, string target = null)
        {
            var task = new AmazonStorageTask { StorageAction = action, SourcePathValue = source, TargetPathValue = target, ResultVariable = "User::Result" };
            task.SourceStorageConnection = task.TargetStorageConnection = "S3";
            var conns = Connections(Connection("S3", new AmazonStorageConnectionManager(), ConnStr));
            RunBehindCheck(task, "OnExec", conns, _vars, _events);
        }

        [Fact]
        public void Upload_PutsMatchingLocalFilesIntoFolder()
        {
            string bucket = NewBucket();
            string dir = LocalFolder("a.csv", "b.csv", "c.txt");

            Run(AmazonStorageAction.S3_Upload, Path.Combine(dir, "*.csv"), bucket + "/in/");

            Assert.Equal(new[] { "in/a.csv", "in/b.csv" }, Keys(bucket + "/in/"));
        }

        [Fact]
        public void Download_WritesFolderObjectsIntoLocalFolder()
        {
            string bucket = NewBucket("out/a.txt", "out/b.txt", "other/c.txt");
            string dir = LocalFolder();

            Run(AmazonStorageAction.S3_Download, bucket + "/out/", dir + "/");

            Assert.Equal(new[] { "a.txt", "b.txt" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("content of out/b.txt", File.ReadAllText(Path.Combine(dir, "b.txt")));
        }

        [Fact]
        public void FilesList_PutsObjectTableIntoResultVariable()
        {
            string bucket = NewBucket("l/a.txt", "l/sub/b.txt");

            Run(AmazonStorageAction.S3_FilesList, bucket + "/l/*.txt");

            var table = (DataTable)_vars["User::Result"].Value;
            Assert.Equal(new[] { "l/a.txt" }, table.Rows.Cast<DataRow>().Select(r => (string)r["FileName"]));
        }

        [Fact]
        public void Delete_RemovesMatchingObjectsOnly()
        {
            string bucket = NewBucket("d/a.csv", "d/b.csv", "d/c.txt");

            Run(AmazonStorageAction.S3_Delete, bucket + "/d/*.csv");

            Assert.Equal(new[] { "d/c.txt" }, Keys(bucket + "/d/"));
        }

        [Theory]
        [InlineData(AmazonStorageAction.S3_Copy, true)]
        [InlineData(AmazonStorageAction.S3_Move, false)]
        public void CopyOrMove_PutsObjectIntoTargetFolder(AmazonStorageAction action, bool sourceKept)
        {
            string src = NewBucket("a.txt"), tgt = NewBucket();

            Run(action, src + "/a.txt", tgt + "/into/");

            Assert.Equal(sourceKept ? new[] { "a.txt" } : new string[0], Keys(src + "/"));
            Assert.Equal(new[] { "into/a.txt" }, Keys(tgt + "/into/"));
        }

        [Theory]
        [InlineData(AmazonStorageAction.S3_Exists, "p/x.txt", true)]
        [InlineData(AmazonStorageAction.S3_Exists, "p/none.txt", false)]
        [InlineData(AmazonStorageAction.S3_FileSize, "p/x.txt", 18L)]
        [InlineData(AmazonStorageAction.S3_FileCount, "p/", 2)]
        public void ObjectProperty_GoesIntoResultVariable(AmazonStorageAction action, string path, object expected)
        {
            string bucket = NewBucket("p/x.txt", "p/y.txt");

            Run(action, bucket + "/" + path);

            Assert.Equal(expected, _vars["User::Result"].Value);
        }

        [Fact]
        public void CreateAndDeleteBucket()
        {
            string bucket = NewName("b");

            Run(AmazonStorageAction.S3_CreateBucket, bucket);
            Assert.True(_helper.BucketExists(_conn, bucket));

            Run(AmazonStorageAction.S3_DeleteBucket, bucket);
            Assert.False(_helper.BucketExists(_conn, bucket));
        }

        [Theory]
        [InlineData("AccessKey=k;SecretKey=s;Region=us-east-1", "Service Type is not selected.")]
        [InlineData("ServiceType=S3;AccessKey=k;Region=us-east-1", "AccessKey or Secret Key is empty")]
        [InlineData("ServiceType=S3;AccessKey=k;SecretKey=s", "Region is not selected.")]
        [InlineData("ServiceType=S3;ServiceUrl=http://127.0.0.1:4568", null)]
        public void ConnectionManagerValidate_NamesTheMissingSetting(string connStr, string error)
        {
            var cm = new AmazonStorageConnectionManager { ConnectionString = connStr };
            var events = new InfoEvents();

            var result = cm.Validate(events);

            Assert.Equal(error == null ? DTSExecResult.Success : DTSExecResult.Failure, result);
            Assert.Equal(error, events.Error);
        }
    }
}
