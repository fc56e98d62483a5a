using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Amazon.S3;
using Amazon.S3.Model;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager;
using TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask;
using Xunit;

namespace TelriTor.Tests.PowerPack.Sql
{
    /// <summary>
    /// The Redshift Data Transfer Task: a PostgreSQL source query (127.0.0.1:5432) staged to S3
    /// (s3rver on 127.0.0.1:4568) and loaded with COPY into PostgreSQL standing in for Redshift,
    /// all started by .ci/run. PostgreSQL has no COPY ... FROM 's3://...', so the load stops there.
    /// </summary>
    public class RedshiftDataTransferTaskTests
    {
        /// <summary>
        /// The ServiceType must be S3Compatible: the Validate theory shows that a plain S3
        /// ServiceType fails validation. ForcePathStyle keeps the bucket in the URL path, because
        /// the endpoint is a bare IP address. The credentials match the client built in S3().
        /// </summary>
        const string S3ConnStr = "AccessKey=S3RVER;SecretKey=S3RVER;ServiceUrl=http://127.0.0.1:4568;ForcePathStyle=True;ServiceType=S3Compatible";

        /// <summary>
        /// The source and the target both point at the same PostgreSQL. The s3ConnStr parameter
        /// lets the Validate theory swap in a stage connection that is not S3-compatible.
        /// </summary>
        static Connections NewConnections(string s3ConnStr = S3ConnStr)
        {
            var conns = new Connections();
            conns.Add(TaskHost.Connection("Pg", "ZS-POSTGRESQL", new PostgreSqlConnectionManager(), TaskHost.PgConnStr));
            conns.Add(TaskHost.Connection("Redshift", "ZS-AWS-REDSHIFT", new AmazonRedshiftConnectionManager(), TaskHost.PgConnStr));
            conns.Add(TaskHost.Connection("S3", "ZS-AWS-STORAGE", new AmazonStorageConnectionManager(), s3ConnStr));
            return conns;
        }

        /// <summary>
        /// sourceQuery goes straight into an XML attribute, so callers must escape &lt; and &gt;
        /// themselves (&amp;lt;#=...#&amp;gt;). AlwaysCompressFilesBeforeTransfer gives the .gz
        /// data part. FirstRowHasColumnNames="False" keeps a header row out of the staged file.
        /// </summary>
        static AmazonRedshiftDataTransferTask Task(string bucket, string stageDir, string sourceQuery, string action = "LoadDataFromSourceQuery") =>
            TaskHost.Load<AmazonRedshiftDataTransferTask>("<AmazonRedshiftDataTransferTask Action=\"" + action + "\" SourceConnection=\"Pg\" SourceQuery=\"" + sourceQuery +
                "\" SourceStagePath=\"" + stageDir + "\" TargetConnection=\"Redshift\" TargetStageConnection=\"S3\" TargetStagePath=\"" + bucket + "/stage/\" TargetTable=\"customers\"" +
                " AlwaysCompressFilesBeforeTransfer=\"True\" FirstRowHasColumnNames=\"False\" MaxRowsPerFile=\"1000000\" Culture=\"en\" LogLevel=\"None\" />");

        static AmazonS3Client S3(out string bucket)
        {
            var s3 = new AmazonS3Client("S3RVER", "S3RVER", new AmazonS3Config { ServiceURL = "http://127.0.0.1:4568", ForcePathStyle = true });
            // Each run gets its own bucket. "h23" plus 12 lowercase hex digits makes a
            // 15-character name, which fits S3's bucket naming rules.
            bucket = "h23" + Guid.NewGuid().ToString("N").Substring(0, 12);
            s3.PutBucket(bucket);
            return s3;
        }

        [Fact]
        public void LoadFromSourceQuery_StagesTheRowsInS3ThenIssuesCopy()
        {
            var s3 = S3(out string bucket);
            string stage = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "h23rs" + Guid.NewGuid().ToString("N").Substring(0, 8))).FullName;
            var vars = new Variables();
            // With MinId = 2, generate_series(2, 3) yields rows 2 and 3. A row for 1 would show
            // that the placeholder was never replaced.
            vars.Add("MinId", false, "User", 2);
            var task = Task(bucket, stage, "select g as id, 'c' || g as name from generate_series(&lt;#=User::MinId#&gt;, 3) g order by g");

            // InitTransfer must throw, because staging succeeds but the COPY fails. The assertions
            // below check what happened before that failure.
            var ex = Assert.ThrowsAny<Exception>(() => TaskHost.RunBehindCheck(task, typeof(AmazonRedshiftDataTransferTask), "InitTransfer", NewConnections(), vars, new Events()));

            Assert.Contains("42601", ex.Message); // PostgreSQL: syntax error in the Redshift-only COPY
            var staged = s3.ListObjectsV2(new ListObjectsV2Request { BucketName = bucket }).S3Objects.Select(o => o.Key).ToList();
            // Exactly one data part is expected: 2 rows are far below MaxRowsPerFile (1000000).
            string dataKey = Assert.Single(staged, k => k.EndsWith("data.part.gz"));
            // Trim drops the trailing line break after the last row.
            using (var resp = s3.GetObject(bucket, dataKey))
            using (var reader = new StreamReader(new GZipStream(resp.ResponseStream, CompressionMode.Decompress)))
                Assert.Equal("2,c2\n3,c3", reader.ReadToEnd().Trim());
            // The masked COPY must read from the same prefix the rows were staged under: bucket,
            // then "stage/", then FilePrefixAndId.
            Assert.StartsWith("COPY \"customers\" FROM 's3://" + bucket + "/stage/" + task.Args.FilePrefixAndId, task.Args.LogMaskedCopyCommand);
        }

        /// <summary>
        /// Only the first row is valid. Each error string is a substring of the message the task
        /// fires.
        /// </summary>
        [Theory]
        [InlineData("LoadDataFromSourceQuery", "select 1", S3ConnStr, null)]
        [InlineData("LoadDataFromSourceQuery", "", S3ConnStr, "Please enter valid Source Query Value")]
        [InlineData("LoadDataFromStage", "select 1", S3ConnStr, "Please enter valid Source Path Value")]
        [InlineData("LoadDataFromSourceQuery", "select 1", "AccessKey=A;SecretKey=B;Region=us-east-1;ServiceType=S3", "requires connection manager \"S3\" to by replaced")]
        public void Validate_NeedsTheSourceOfItsActionAndAnS3CompatibleStage(string action, string sourceQuery, string s3ConnStr, string error)
        {
            var task = Task("bucket", "stage", sourceQuery, action);

            var events = new Events();
            // Errors reach the test only through FireError, which Events collects.
            var result = task.Validate(NewConnections(s3ConnStr), new VariableDispenser(new Variables()), events, null);

            Assert.Equal(error == null ? DTSExecResult.Success : DTSExecResult.Failure, result);
            if (error != null) Assert.Contains(events.Errors, e => e.Contains(error));
        }
    }
}
