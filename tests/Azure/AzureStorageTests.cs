using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelriTor.Azure;
using TelriTor.Azure.Storage;
using TelriTor.Azure.Storage.Queue;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Data.Queue;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using Xunit;

namespace TelriTor.Tests.Azure
{
    /// <summary>
    /// Blob, queue and table jobs against Azurite on 127.0.0.1 (started by .ci/run), reached through
    /// the connection's own endpoint settings.
    /// </summary>
    public class AzureStorageTests
    {
        // Azurite's documented development account.
        const string Account = "devstoreaccount1";
        const string Key = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        static AzureStorageConnection Conn(string key = Key)
        {
            return new AzureStorageConnection
            {
                AccountName = Account,
                AccountKey = key,
                UseSecureConnection = false,
                CustomBlobEndPoint = "http://127.0.0.1:10000/" + Account,
                CustomQueueEndPoint = "http://127.0.0.1:10001/" + Account,
                CustomTableEndPoint = "http://127.0.0.1:10002/" + Account
            };
        }

        static string NewName(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 12);

        static string NewContainer(AzureStorageHelper h, AzureStorageConnection c)
        {
            string name = NewName("c");
            h.CreateBucket(c, new FileSpecs(name), false);
            return name;
        }

        static string LocalFolder(params string[] files)
        {
            string dir = Path.Combine(Path.GetTempPath(), NewName("h7az"));
            Directory.CreateDirectory(dir);
            foreach (var f in files)
                File.WriteAllText(Path.Combine(dir, f), "content of " + f);
            return dir;
        }

        [Fact]
        public void Upload_PutsMatchingLocalFilesIntoFolder()
        {
            var c = Conn(); var h = new AzureStorageHelper();
            string cont = NewContainer(h, c);
            string dir = LocalFolder("a.csv", "b.csv", "c.txt");

            h.UploadLocalToCloudStorage(new FileSpecs(Path.Combine(dir, "*.csv")), c, new FileSpecs(cont + "/in/"), (ArchiveSetting)null);

            var names = h.GetBlobInfoList(c, new FileSpecs(cont + "/in/*")).Select(b => b.Key).OrderBy(k => k);
            Assert.Equal(new[] { "in/a.csv", "in/b.csv" }, names);
        }

        [Fact]
        public void Download_WritesBlobIntoLocalFolder()
        {
            var c = Conn(); var h = new AzureStorageHelper();
            string cont = NewContainer(h, c);
            h.CreateNewFile(c, new FileSpecs(cont + "/out/data.txt"), "hello blob");
            string dir = LocalFolder();

            h.DownloadCloudStorageToLocal(c, new FileSpecs(cont + "/out/data.txt"), new FileSpecs(true, dir), (ArchiveSetting)null);

            Assert.Equal("hello blob", File.ReadAllText(Path.Combine(dir, "data.txt")));
        }

        [Fact]
        public void DeleteFiles_RemovesOnlyMatchingBlobs()
        {
            var c = Conn(); var h = new AzureStorageHelper();
            string cont = NewContainer(h, c);
            foreach (var f in new[] { "x/1.log", "x/2.log", "x/keep.txt" })
                h.CreateNewFile(c, new FileSpecs(cont + "/" + f), f);

            h.DeleteFiles(c, new FileSpecs(cont + "/x/*.log"), false);

            Assert.Equal(new[] { "x/keep.txt" }, h.GetBlobInfoList(c, new FileSpecs(cont + "/x/*")).Select(b => b.Key));
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 2)]
        public void List_ReachesSubfoldersOnlyWhenRecursive(bool recursive, int expected)
        {
            var c = Conn(); var h = new AzureStorageHelper();
            string cont = NewContainer(h, c);
            h.CreateNewFile(c, new FileSpecs(cont + "/d/top.csv"), "1");
            h.CreateNewFile(c, new FileSpecs(cont + "/d/sub/deep.csv"), "2");

            var list = h.GetBlobInfoList(c, new FileSpecs(cont + "/d/*.csv") { Recursive = recursive });

            Assert.Equal(expected, list.Count());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DeleteBucket_MissingContainerFailsUnlessSafe(bool safe)
        {
            var c = Conn(); var h = new AzureStorageHelper();
            var specs = new FileSpecs(NewName("missing"));

            var ex = Xunit.Record.Exception(() => h.DeleteBucket(c, specs, safe));

            if (safe) Assert.Null(ex);
            else Assert.Contains("HttpStatusCode:404", ex.Message);
        }

        [Fact]
        public void Upload_IntoMissingContainerReportsTheStorageError()
        {
            var c = Conn(); var h = new AzureStorageHelper();
            string dir = LocalFolder("a.csv");

            var ex = Assert.ThrowsAny<Exception>(() =>
                h.UploadLocalToCloudStorage(new FileSpecs(Path.Combine(dir, "a.csv")), c, new FileSpecs(NewName("missing") + "/in/"), (ArchiveSetting)null));

            Assert.Contains("404", ex.Message);
        }

        [Fact]
        public void Upload_CancelledOnceStartedStopsWithTheCancelError()
        {
            var c = Conn(); var h = new AzureStorageHelper { LogLevel = LogDetailLevel.Normal };
            string cont = NewContainer(h, c);
            string dir = LocalFolder("a.csv");
            var token = new TelriTor.Common.Threading.CancellationToken();
            h.CancelToken = token;
            h.NotifyStorageAction += (s, e) => token.Set(); // the "Uploading" message, once the transfer is set up

            var ex = Assert.ThrowsAny<Exception>(() =>
                h.UploadLocalToCloudStorage(new FileSpecs(Path.Combine(dir, "a.csv")), c, new FileSpecs(cont + "/in/"), (ArchiveSetting)null));

            Assert.Contains("The operation has been cancelled.", ex.ToString());
            Assert.Empty(new AzureStorageHelper().GetBlobInfoList(c, new FileSpecs(cont + "/in/*")));
        }

        [Fact]
        public void Download_CancelledOnceStartedStopsWithTheCancelError()
        {
            var c = Conn(); var h = new AzureStorageHelper { LogLevel = LogDetailLevel.Normal, DefaultRetryInterval = 1 };
            string cont = NewContainer(h, c);
            h.CreateNewFile(c, new FileSpecs(cont + "/d/a.csv"), "content");
            var token = new TelriTor.Common.Threading.CancellationToken();
            h.CancelToken = token;
            h.NotifyStorageAction += (s, e) => token.Set(); // the "Downloading" message; the failed write is retried

            var ex = Assert.ThrowsAny<Exception>(() =>
                h.DownloadCloudStorageToLocal(c, new FileSpecs(cont + "/d/a.csv"), new FileSpecs(LocalFolder() + "/"), (ArchiveSetting)null));

            Assert.Contains("The operation has been cancelled.", ex.ToString());
        }

        [Fact]
        public void BadAccountKey_FailsToConnect()
        {
            Assert.ThrowsAny<FormatException>(() => Conn("not a base64 key!").Connect());
        }

        [Fact]
        public void WrongAccountKey_FailsTheConnectionTest()
        {
            var wrongKey = Convert.ToBase64String(new byte[64]);

            var ex = Assert.ThrowsAny<Exception>(() => Conn(wrongKey).TestConnection(null));

            Assert.Contains("403", ex.Message);
        }

        [Fact]
        public void Queue_PushedMessagesAreReadBack()
        {
            var c = Conn(); var h = new AzureQueueHelper(c);
            var req = h.CreateQueueDataRequest(NewName("q"));
            h.CreateQueue(req, true);

            h.PushMessage(req, new QueueMessageInfo { Body = "m1" });
            h.PushMessage(req, new QueueMessageInfo { Body = "m2" });

            Assert.Equal(new[] { "m1", "m2" }, h.ReadMessages(req).Select(m => m.Body).OrderBy(b => b));
        }

        [Fact]
        public void Queue_PopTakesTheMessageThenGivesNullOnAnEmptyQueue()
        {
            var h = new AzureQueueHelper(Conn());
            var req = h.CreateQueueDataRequest(NewName("q"));
            h.CreateQueue(req, true);
            h.PushMessage(req, new QueueMessageInfo { Body = "m1" });

            Assert.Equal("m1", h.PopMessage(req).Body);
            Assert.Null(h.PopMessage(req));
        }

        [Fact]
        public void Queue_ReloadClearsOnceThenKeepsEveryRecord()
        {
            var c = Conn(); var h = new AzureQueueHelper(c);
            string queue = NewName("q");
            var req = new AzureQueueDataRequest(queue) { IsWrite = true, WriteMode = SqlDataWriteMode.Reload };
            h.CreateQueue(req, true);
            h.PushMessage(req, new QueueMessageInfo { Body = "old" });
            var cols = c.GetMetaData(req);
            req.SetRecords(new List<TelriTor.Common.Data.Record>
            {
                new TelriTor.Common.Data.Record(cols, new List<object> { "new1", 0, 0 }),
                new TelriTor.Common.Data.Record(cols, new List<object> { "new2", 0, 0 })
            }, cols);

            c.SaveRecords(req, true).ToList();

            Assert.Equal(new[] { "new1", "new2" }, h.PeekMessages(new AzureQueueDataRequest(queue)).Select(m => m.Body).OrderBy(b => b));
        }

        [Fact]
        public void Table_SavedRowsAreReadBack()
        {
            var c = Conn();
            var h = new AzureTableStorageHelper(c, new AzureNoSQLFactory());
            string table = NewName("t");
            h.CreateTableIfNotExist(table, null);
            var ctx = h.CreateContext(c);
            var cols = new[] { "PartitionKey", "RowKey", "Name" }
                .Select(n => (IColumnInfo)new ColumnInfoBaseGeneric(n, SsisDataType.DT_WSTR, 100) { ExternalColumn = new ColumnInfoBaseGeneric(n, SsisDataType.DT_WSTR, 100) })
                .ToList();
            var rows = new List<TelriTor.Common.Data.Record>
            {
                new TelriTor.Common.Data.Record(cols, new List<object> { "p", "1", "Ann" }),
                new TelriTor.Common.Data.Record(cols, new List<object> { "p", "2", "Bob" })
            };

            h.SaveRecords(new QuerySpecs(table) { DataLoadMode = DataLoadMode.Insert }, rows, ctx, new ErrorHandlingOptions());

            var names = ctx.GetRows(table).Select(e => e.GetValueSafe("Name")).OrderBy(n => n);
            Assert.Equal(new object[] { "Ann", "Bob" }, names);
        }

        [Fact]
        public void Table_RowsCarryingATimestampColumnAreSaved()
        {
            var c = Conn();
            var h = new AzureTableStorageHelper(c, new AzureNoSQLFactory());
            string table = NewName("t");
            h.CreateTableIfNotExist(table, null);
            var ctx = h.CreateContext(c);
            var cols = new List<IColumnInfo>
            {
                new ColumnInfoBaseGeneric("PartitionKey", SsisDataType.DT_WSTR, 100) { ExternalColumn = new ColumnInfoBaseGeneric("PartitionKey", SsisDataType.DT_WSTR, 100) },
                new ColumnInfoBaseGeneric("RowKey", SsisDataType.DT_WSTR, 100) { ExternalColumn = new ColumnInfoBaseGeneric("RowKey", SsisDataType.DT_WSTR, 100) },
                new ColumnInfoBaseGeneric("Timestamp", SsisDataType.DT_DBTIMESTAMP, 0) { ExternalColumn = new ColumnInfoBaseGeneric("Timestamp", SsisDataType.DT_DBTIMESTAMP, 0) }
            };
            var rows = new List<TelriTor.Common.Data.Record> { new TelriTor.Common.Data.Record(cols, new List<object> { "p", "1", new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc) }) };

            h.SaveRecords(new QuerySpecs(table) { DataLoadMode = DataLoadMode.Insert }, rows, ctx, new ErrorHandlingOptions());

            Assert.Equal("1", ctx.GetRows(table).Single().GetValueSafe("RowKey"));
        }
    }
}
