using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Amazon.S3.Model;
using Npgsql;
using TelriTor.AWS.Redshift;
using TelriTor.AWS.Storage;
using Xunit;

namespace TelriTor.Tests.Aws
{
    /// <summary>
    /// Redshift bulk transfer against PostgreSQL on 127.0.0.1 (standing in for Redshift) and an S3
    /// server from the npm package s3rver on 127.0.0.1:4568, both started by .ci/run.
    /// PostgreSQL has no COPY ... FROM 's3://...', so the load stops at that statement.
    /// </summary>
    public class RedshiftTransferTests
    {
        const string PgConnStr = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=postgres;Pooling=false";

        static AmazonStorageConnection S3(out string bucket)
        {
            var conn = new AmazonStorageConnection { AccessKey = "S3RVER", SecretKey = "S3RVER", ServiceUrl = "http://127.0.0.1:4568", ForcePathStyle = true };
            conn.Connect();
            bucket = "b" + Guid.NewGuid().ToString("N").Substring(0, 12);
            conn.Client.PutBucket(bucket);
            return conn;
        }

        static RedshiftTransferArgs Args(AmazonStorageConnection s3, string bucket, string sourceQuery)
        {
            string stage = Path.Combine(Path.GetTempPath(), "h7rs" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(stage);
            return new RedshiftTransferArgs
            {
                Action = RedshiftDataTransferAction.TransferFromSourceToTarget,
                SourceDbConnection = new NpgsqlConnection(PgConnStr),
                TargetDbConnection = new NpgsqlConnection(PgConnStr),
                TargetStageConnection = s3,
                SourceQuery = sourceQuery,
                SourceStagePath = stage,
                TargetStagePath = bucket + "/stage/",
                TargetTable = "customers",
                AlwaysCompressFilesBeforeTransfer = true,
                UseManifest = true
            };
        }

        static string ReadObject(AmazonStorageConnection s3, string bucket, string key, bool gzip)
        {
            using (var resp = s3.Client.GetObject(bucket, key))
            using (var body = gzip ? (Stream)new GZipStream(resp.ResponseStream, CompressionMode.Decompress) : resp.ResponseStream)
            using (var reader = new StreamReader(body))
                return reader.ReadToEnd();
        }

        [Fact]
        public void Transfer_StagesQueryRowsInS3AndIssuesCopy()
        {
            var s3 = S3(out string bucket);
            var args = Args(s3, bucket, "select 1 as id, 'Ann' as name union all select 2, 'Bob'");

            var ex = Assert.ThrowsAny<Exception>(() => new RedshiftTransferManager(args.TargetDbConnection, s3).TransferData(args));

            Assert.Contains("42601", ex.Message); // PostgreSQL: syntax error in the Redshift-only COPY
            string dataKey = "stage/" + args.FilePrefixAndId + "data.part.gz";
            Assert.Contains("1,Ann", ReadObject(s3, bucket, dataKey, true));
            Assert.Contains("s3://" + bucket + "/" + dataKey, ReadObject(s3, bucket, "stage/" + args.FilePrefixAndId + ".manifest", false));
            Assert.StartsWith("COPY \"customers\" FROM 's3://" + bucket + "/stage/" + args.FilePrefixAndId + ".manifest' credentials 'aws_access_key_id=", args.LogMaskedCopyCommand);
            Assert.DoesNotContain("S3RVER", args.LogMaskedCopyCommand);
            Assert.Contains(" GZIP DELIMITER ','", args.LogMaskedCopyCommand);
            Assert.Contains(" MANIFEST", args.LogMaskedCopyCommand);
        }

        // The load stats come from the COPY's own session: here a temp table and two functions
        // made in an open transaction on the target connection stand in for Redshift's.
        [Fact]
        public void ImportStats_AreReadOnTheTargetConnection()
        {
            var args = new RedshiftTransferArgs { TargetDbConnection = new NpgsqlConnection(PgConnStr) };
            args.TargetDbConnection.Open();
            var cmd = args.TargetDbConnection.CreateCommand();
            cmd.CommandText = "begin; create temp table stl_load_commits (query int, lines_scanned bigint, filename text, errors int, status text);"
                + " insert into stl_load_commits values (7, 2, 'stage/" + args.Id + "data.part.gz', 0, '');"
                + " create function public.pg_last_copy_id() returns int as 'select 7' language sql;"
                + " create function public.pg_last_copy_count() returns bigint as 'select 2::bigint' language sql;";
            cmd.ExecuteNonQuery();
            try
            {
                typeof(RedshiftTransferManager).GetMethod("GetImportStats", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(new RedshiftTransferManager(new NpgsqlConnection(PgConnStr), null), new object[] { args });

                Assert.Equal(new object[] { 2L, 7, 2L }, new object[] { args.LastCopyCount, args.LastQueryId, args.FileLoadStats.Single().LinesScanned });
            }
            finally
            {
                cmd.CommandText = "rollback";
                cmd.ExecuteNonQuery();
                args.TargetDbConnection.Close();
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Transfer_EmptySourceFailsOnlyWhenAskedTo(bool throwIfMissing)
        {
            var s3 = S3(out string bucket);
            var args = Args(s3, bucket, "select 1 as id where false");
            args.ThrowErrorIfSourceDataMissing = throwIfMissing;

            var ex = Xunit.Record.Exception(() => new RedshiftTransferManager(args.TargetDbConnection, s3).TransferData(args));

            if (throwIfMissing) Assert.IsType<RedshiftDataTransferException>(ex);
            else Assert.Null(ex);
            Assert.Empty(s3.Client.ListObjectsV2(new ListObjectsV2Request { BucketName = bucket }).S3Objects);
        }

        [Theory]
        [InlineData("TargetTable", "Please specify a valid target table")]
        [InlineData("TargetStagePath", "Please specify a valid target stage folder path")]
        [InlineData("SourceQuery", "Please specify a valid sql query to extract data")]
        public void Validate_NamesTheFirstMissingSetting(string setting, string message)
        {
            var args = new RedshiftTransferArgs { SourceDbConnection = new NpgsqlConnection(PgConnStr), TargetDbConnection = new NpgsqlConnection(PgConnStr), TargetStageConnection = new AmazonStorageConnection(), SourceQuery = "select 1", SourceStagePath = "stage", TargetStagePath = "b/stage/", TargetTable = "t" };
            typeof(RedshiftTransferArgs).GetProperty(setting).SetValue(args, null);

            var ex = Assert.ThrowsAny<Exception>(() => new RedshiftTransferManager(null, null).Validate(args));

            Assert.Equal(message, ex.Message);
        }
    }
}
