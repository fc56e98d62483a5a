using System;
using System.Collections.Generic;
using System.Linq;
using MongoServerStandIn;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using TelriTor.MongoDB;
using Xunit;
using Record = TelriTor.Common.Data.Record;

namespace TelriTor.Tests.MongoDB
{
    /// <summary>
    /// The MongoDB library against the in-process wire-protocol stand-in on 127.0.0.1, reached
    /// through the connection's own Host and Database settings.
    /// </summary>
    public class MongoDbTests : IDisposable
    {
        readonly MongoWireServer _server = new MongoWireServer();
        readonly MongoDBConnection _conn;
        readonly MongoDBHelper _helper;
        readonly MongoDBContext _ctx;

        public MongoDbTests()
        {
            _conn = new MongoDBConnection { Host = _server.HostAndPort, Database = "shop" };
            _helper = new MongoDBHelper(_conn, new MongoDBNoSQLFactory());
            _ctx = (MongoDBContext)_helper.CreateContext(_conn);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        static List<Record> Rows(params object[][] values)
        {
            var cols = new List<IColumnInfo>
            {
                new DbColumnInfo("name", SsisDataType.DT_WSTR, 50, true),
                new DbColumnInfo("age", SsisDataType.DT_I4, 0, true),
                new DbColumnInfo("address.city", SsisDataType.DT_WSTR, 50, true)
            };
            return values.Select(v => new Record(cols, v.ToList())).ToList();
        }

        void Save(DataLoadMode mode, params object[][] values)
        {
            var specs = new QuerySpecs("people") { DataLoadMode = mode };
            if (mode != DataLoadMode.InsertOnly)
                specs.JoinColumns = new List<JoinColumn> { new JoinColumn("name") };
            _ctx.SaveRecords(specs, Rows(values), null);
        }

        [Fact]
        public void InsertedRowsAreQueriedBackWithJsonFilter()
        {
            Save(DataLoadMode.InsertOnly, new object[] { "ann", 35, "Oslo" }, new object[] { "bob", 25, "Rome" }, new object[] { "cid", 41, "Oslo" });

            var rows = _ctx.GetRows("{ table='people' }{ age : { $gt : 30 }, 'address.city' : 'Oslo' }").ToList();

            Assert.Equal(new[] { "ann", "cid" }, rows.Select(r => (string)r["name"].Value));
            Assert.Equal(35, rows[0]["age"].Value);
            Assert.Equal("Oslo", rows[0]["address.city"].Value);
        }

        [Fact]
        public void UpsertMatchesOnJoinColumnAndDeleteRemoves()
        {
            Save(DataLoadMode.InsertOnly, new object[] { "ann", 35, "Oslo" }, new object[] { "bob", 25, "Rome" });

            Save(DataLoadMode.Upsert, new object[] { "ann", 36, "Bergen" }, new object[] { "dan", 50, "Lima" });
            Save(DataLoadMode.Delete, new object[] { "bob", 0, "" });

            var rows = _ctx.GetRows("{ table='people' }{ }").ToDictionary(r => (string)r["name"].Value);
            Assert.Equal(new[] { "ann", "dan" }, rows.Keys.OrderBy(k => k));
            Assert.Equal(36, rows["ann"]["age"].Value);
            Assert.Equal("Bergen", rows["ann"]["address.city"].Value);
        }

        [Fact]
        public void RawDeleteTakesTheKeyOfEachDocumentsOwnRowPastABadRow()
        {
            Save(DataLoadMode.InsertOnly, new object[] { "ann", 35, "Oslo" }, new object[] { "bob", 25, "Rome" });
            var cols = new List<IColumnInfo> { new DbColumnInfo("MongoDBDestination", SsisDataType.DT_NTEXT, 0, true), new DbColumnInfo("name", SsisDataType.DT_WSTR, 50, true) };
            var rows = new List<Record> { new Record(cols, new List<object> { "{ bad", "ann" }), new Record(cols, new List<object> { "{ }", "bob" }) };
            var specs = new QuerySpecs("people") { DataLoadMode = DataLoadMode.Delete, JoinColumns = new List<JoinColumn> { new JoinColumn("name") } };

            _ctx.SaveRecords(specs, rows, new ErrorHandlingOptions { EnableErrorHandling = true });

            Assert.Equal(new[] { "ann" }, _ctx.GetRows("{ table='people' }{ }").Select(r => (string)r["name"].Value));
        }

        [Fact]
        public void QueryOfMissingCollectionNamesIt()
        {
            Save(DataLoadMode.InsertOnly, new object[] { "ann", 35, "Oslo" });

            var ex = Assert.Throws<Exception>(() => _ctx.GetRows("{ table='People' }{ }"));
            Assert.Contains("Collection People doesn't exist", ex.Message);
        }

        [Fact]
        public void CollectionsAreCreatedListedAndDropped()
        {
            _helper.CreateTableIfNotExist("orders", null);
            _helper.CreateTableIfNotExist("orders", null);
            _helper.CreateTable("items", null);

            Assert.Equal(new[] { "items", "orders" }, _helper.GetTableInfoList().Select(t => t.Name).OrderBy(n => n));
            Assert.Contains("shop", _helper.GetDatabaseNames());

            _helper.DeleteTableIfExists("orders", false);
            _helper.DeleteTableIfExists("orders", false);
            Assert.False(_helper.TableExists("orders"));
        }

        [Fact]
        public void CommandsInsertAndFindDocuments()
        {
            foreach (int age in new[] { 20, 31, 45 })
                _conn.RunCommand(new MongoCommandInput { CommandType = MongoCommandType.Table, Sql = "{ command: 'insert', table: 'people', $query: { doc: { age: " + age + " } } }" });

            MongoCommandOutput found = _conn.RunCommand(new MongoCommandInput { CommandType = MongoCommandType.Table, Sql = "{ command: 'find', table: 'people', $query: { filter: { age: { $gt: 30 } }, limit: 5 } }" });

            Assert.True(found.Ok);
            Assert.Equal(2, found.GetValue<int>("OK"));
        }

        [Fact]
        public void CommandWithoutCollectionIsRefused()
        {
            var ex = Assert.Throws<NullReferenceException>(() =>
                _conn.RunCommand(new MongoCommandInput { CommandType = MongoCommandType.Table, Sql = "{ command: 'count' }" }));
            Assert.Contains("collection/table name is null", ex.Message);
        }

        [Fact]
        public void OptionLineWithoutFilterReadsTheWholeCollection()
        {
            Save(DataLoadMode.InsertOnly, new object[] { "ann", 35, "Oslo" }, new object[] { "bob", 25, "Rome" });

            Assert.Equal(2, _ctx.GetRows("{ table='people' }").Count());
        }

        [Theory]
        [InlineData("cursor=distinct : columns='name'")]
        [InlineData("cursor=find")]
        public void CursorValuesAreReadPastTheFirstBatch(string cursorOption)
        {
            Save(DataLoadMode.InsertOnly, new object[] { "ann", 35, "Oslo" }, new object[] { "bob", 25, "Rome" }, new object[] { "cid", 41, "Lima" });

            var specs = new QuerySpecs("{ table='people' : " + cursorOption + " }{ }") { BatchSize = 2 };
            Assert.Equal(3, _helper.QueryTable(specs, _ctx).Count);
        }

        [Fact]
        public void SafeCommandThatFailsGivesANotOkResult()
        {
            MongoCommandOutput res = _conn.RunCommand(new MongoCommandInput { CommandType = MongoCommandType.Table, Sql = "{ command: 'count', safe: 1 }" });

            Assert.False(res.Ok);
        }

        [Fact]
        public void UpdateRefusedByTheServerIsReportedAsAnError()
        {
            Save(DataLoadMode.InsertOnly, new object[] { "ann", 35, "Oslo" });
            var ex = Assert.Throws<Exception>(() => _conn.RunCommand(new MongoCommandInput { CommandType = MongoCommandType.Table, Sql = "{ command: 'update', table: 'people', $query: { filter: { }, doc: { $bogus: { age: 1 } } } }" }));

            Assert.Contains("Update Error", ex.Message);
        }

        [Fact]
        public void FactoryGivesAnEmptyEntityThatTakesColumns()
        {
            var factory = new MongoDBNoSQLFactory();

            INoSQLEntity entity = factory.CreateNoSQLEntity(NoSQLType.MongoDB);
            entity.SetProperties(new[] { factory.CreateNoSQLColumn(NoSQLType.MongoDB, "name", global::MongoDB.Bson.BsonType.String, "ann", null) });

            Assert.Equal("ann", entity.GetValueSafe("name"));
        }

        [Fact]
        public void UrlCarriesCredentialsDatabaseAndOptions()
        {
            var conn = new MongoDBConnection { Host = "127.0.0.1:27017", Database = "shop", UserName = "a@b", Password = "p:w", Options = "authSource=admin" };

            Assert.Equal("mongodb://a%40b:p%3Aw@127.0.0.1:27017/shop?authSource=admin", conn.MongoUrl);
        }
    }
}
