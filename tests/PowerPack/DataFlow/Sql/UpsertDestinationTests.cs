using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Adapter.PostgreSqlSource;
using TelriTor.PowerPack.Adapter.UpsertDestination;
using Xunit;
using static TelriTor.Tests.PowerPack.DataFlow.Sql.SqlFlow;

namespace TelriTor.Tests.PowerPack.DataFlow.Sql
{
    /// <summary>
    /// The Upsert Destination on the PostgreSQL engine (a ZS-POSTGRESQL connection): source rows
    /// (2, B, 21) and (3, c, 30) against a table holding (1, a, 10) and (2, b, 20), keyed by id.
    /// Its settings and the key flag of an external column have hidden names (SqlFlow.Hidden).
    /// </summary>
    public class UpsertDestinationTests
    {
        const int TableName = 114042, BatchSize = 114061, Action = 202100, Insert = 202259, Update = 202480, Delete = 202689, DuplicateRemoval = 205138, IsKey = 135951, TempTable = 202860;
        const int StampUpdated = 206970, UpdatedColumn = 207790, StampCreated = 206765, CreatedColumn = 207181;
        const int NewOutput = 112904, UpdatedOutput = 112986, DeletedOutput = 112941;

        static UpsertDestination Upsert(SqlFlow flow, string table, bool markKey, out PostgreSqlSource source, params object[] settings)
        {
            source = flow.AddSql<PostgreSqlSource>("Source", false, "AccessMode", SqlDataAccessMode.Query, "Query", "select * from (values (2, 'B', 21), (3, 'c', 30)) v(id, name, amount)");
            var props = new object[] { Hidden(TableName), table, Hidden(DuplicateRemoval), DuplicateRemovalMode.None }.Concat(settings.Select((s, i) => i % 2 == 0 ? Hidden((int)s) : s)).ToArray();
            var upsert = flow.AddSql<UpsertDestination>("Upsert", false, props);
            flow.ConnectMapped(source, upsert);
            if (markKey)
            {
                var key = upsert.ComponentMetaData.InputCollection[0].ExternalMetadataColumnCollection.Cast<IDTSExternalMetadataColumn100>().First(e => e.Name == "id").CustomPropertyCollection.New();
                key.Name = Hidden(IsKey);
                key.Value = true;
            }
            return upsert;
        }

        [Theory]
        [InlineData(MergeMode.UpsertInsert, true, true, false, 0, new[] { "1 a 10 0", "2 B 21 0", "3 c 30 0" })]
        [InlineData(MergeMode.UpsertInsert, true, true, false, 1, new[] { "1 a 10 0", "2 B 21 0", "3 c 30 0" })]
        [InlineData(MergeMode.UpsertInsert, true, false, false, 0, new[] { "1 a 10 0", "2 b 20 0", "3 c 30 0" })]
        [InlineData(MergeMode.UpsertInsert, false, true, false, 0, new[] { "1 a 10 0", "2 B 21 0" })]
        [InlineData(MergeMode.UpsertMerge, true, true, true, 0, new[] { "2 B 21 0", "3 c 30 0" })]
        [InlineData(MergeMode.UpsertDelete, false, false, true, 0, new[] { "1 a 10 1", "2 b 20 0" })]
        public void Action_WritesTheTargetByTheKeyColumn(MergeMode action, bool insert, bool update, bool delete, int batchSize, string[] expected)
        {
            WithTable("id int primary key, name varchar(20), amount int, isdeleted int default 0", table =>
            {
                SqlFlow.Sql("INSERT INTO " + table + " (id, name, amount) VALUES (1, 'a', 10), (2, 'b', 20)");
                var flow = new SqlFlow();
                var upsert = Upsert(flow, table, true, out var source, Action, action, Insert, insert, Update, update, Delete, delete, BatchSize, batchSize);
                Assert.Equal(DTSValidationStatus.VS_ISVALID, upsert.Validate());

                flow.Run(source, upsert);

                Assert.Equal(expected, Rows(table));
            });
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void CustomStagingTable_IsKeptForTheWriteAndTheMerge(int batchSize)
        {
            WithTable("id int primary key, name varchar(20), amount int", table => WithTable("id int, name varchar(20), amount int", stage =>
            {
                SqlFlow.Sql("INSERT INTO " + table + " (id, name, amount) VALUES (1, 'a', 10), (2, 'b', 20)");
                var flow = new SqlFlow();
                var upsert = Upsert(flow, table, true, out var source, TempTable, stage, BatchSize, batchSize);
                Assert.Equal(DTSValidationStatus.VS_ISVALID, upsert.Validate());

                flow.Run(source, upsert);

                Assert.Equal(new[] { "1 a 10", "2 B 21", "3 c 30" }, Rows(table));
            }));
        }

        [Fact]
        public void StampColumns_AreSetOnPostgreSql()
        {
            WithTable("id int primary key, name varchar(20), amount int, changed timestamp, created timestamp", table =>
            {
                SqlFlow.Sql("INSERT INTO " + table + " (id, name, amount) VALUES (1, 'a', 10), (2, 'b', 20)");
                var flow = new SqlFlow();
                var upsert = Upsert(flow, table, true, out var source, StampUpdated, true, UpdatedColumn, "changed", StampCreated, true, CreatedColumn, "created");
                Assert.Equal(DTSValidationStatus.VS_ISVALID, upsert.Validate());

                flow.Run(source, upsert);

                Assert.Equal(new[] { "1 a 10 False False", "2 B 21 True False", "3 c 30 False True" }, Rows("(SELECT id, name, amount, changed IS NOT NULL, created IS NOT NULL FROM " + table + ") r"));
            });
        }

        [Fact]
        public void Validate_WithoutAKeyColumn_IsBroken()
        {
            WithTable("id int primary key, name varchar(20), amount int", table =>
            {
                var flow = new SqlFlow();
                var upsert = Upsert(flow, table, false, out _);

                Assert.Equal(DTSValidationStatus.VS_ISBROKEN, upsert.Validate());
                Assert.Equal(new[] { Hidden(210561) }, flow.Events.Errors);
            });
        }

        [Fact]
        public void Outputs_FollowTheActions_AndOnPostgreSqlMayNotBeAttached()
        {
            WithTable("id int primary key, name varchar(20), amount int", table =>
            {
                var flow = new SqlFlow();
                var upsert = Upsert(flow, table, true, out _, Action, MergeMode.UpsertMerge, Insert, false, Delete, true);
                upsert.ReinitializeMetaData();
                var outputs = upsert.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().Where(o => !o.IsErrorOut).ToList();
                Assert.Equal(new[] { Hidden(UpdatedOutput), Hidden(DeletedOutput) }, outputs.Select(o => o.Name).OrderBy(n => n == Hidden(DeletedOutput)));
                Assert.DoesNotContain(Hidden(NewOutput), outputs.Select(o => o.Name));
                Assert.All(outputs, o => Assert.Equal(3, o.OutputColumnCollection.Count));
                Assert.Equal(DTSValidationStatus.VS_ISVALID, upsert.Validate());

                ((DtsOutput)outputs[0]).IsAttached = true;

                Assert.Equal(DTSValidationStatus.VS_ISBROKEN, upsert.Validate());
                Assert.Equal(new[] { Hidden(211020) + DbEngineType.PostgreSql + Hidden(211045) }, flow.Events.Errors);
            });
        }
    }
}
