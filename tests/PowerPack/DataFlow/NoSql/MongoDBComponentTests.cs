using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoServerStandIn;
using TelriTor.PowerPack.Adapter.MongoDBDestination;
using TelriTor.PowerPack.Adapter.MongoDBSource;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.NoSql
{
    /// <summary>
    /// MongoDB Source and Destination through the MongoDB connection manager, against the
    /// wire-protocol stand-in on 127.0.0.1.
    /// </summary>
    public class MongoDBComponentTests : IDisposable
    {
        readonly MongoWireServer _server = new MongoWireServer();
        readonly ConnectionManager _cm;
        readonly IMongoDatabase _db;
        const string People = "[ { \"name\": \"ann\", \"age\": 35 }, { \"name\": \"bob\", \"age\": 25 } ]";

        public MongoDBComponentTests()
        {
            _cm = NoSqlFlow.Connection(new MongoDBConnectionManager(), "Host=" + _server.HostAndPort + ";Database=shop");
            _db = new MongoClient("mongodb://" + _server.HostAndPort).GetDatabase("shop");
            _db.GetCollection<BsonDocument>("people").InsertMany(new[]
            {
                new BsonDocument { { "name", "ann" }, { "age", 35 } },
                new BsonDocument { { "name", "bob" }, { "age", 25 } }
            });
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        [Theory]
        [InlineData(DataAccessMode.Table, "", new[] { "ann 35", "bob 25" })]
        [InlineData(DataAccessMode.Query, "{ table='people' }{ age : { $gt : 30 } }", new[] { "ann 35" })]
        public void Source_ReadsTheTableOrTheQuerysDocumentsIntoRows(DataAccessMode mode, string query, string[] expected)
        {
            var flow = new NoSqlFlow();
            var source = flow.Add<MongoDBSource>(_cm, "TableName", "people", "AccessMode", mode, "SqlCommand", query);

            var rows = flow.Read(source);

            Assert.Equal(expected, rows.Select(r => r["name"] + " " + r["age"]));
        }

        [Fact]
        public void Source_MissingCollectionIsReportedByName()
        {
            var flow = new NoSqlFlow();
            var source = flow.Add<MongoDBSource>(_cm, "TableName", "nobody");

            var ex = Assert.Throws<Exception>(() => source.ReinitializeMetaData());
            Assert.StartsWith("Collection nobody doesn't exist", ex.Message);
        }

        [Fact]
        public void Destination_WritesTheRowsOfItsInputAsDocuments()
        {
            _db.CreateCollection("copy");
            var flow = new NoSqlFlow();
            var dest = flow.Add<MongoDBDestination>(_cm, "TableName", "copy");

            flow.Write(dest, People);

            Assert.Equal(new[] { "ann 35", "bob 25" }, _server.GetDocuments("shop", "copy").Select(d => d["name"] + " " + d["age"]));
        }

        [Fact]
        public void Destination_StoresAJsonMappedToTheDocumentPortAsTheDocument()
        {
            _db.CreateCollection("copy");
            var flow = new NoSqlFlow();
            var dest = flow.Add<MongoDBDestination>(_cm, "TableName", "copy");

            flow.Write(dest, "[ { \"MongoDBDestination\": \"{ \\\"name\\\": \\\"ann\\\", \\\"age\\\": 35 }\" } ]");

            var doc = _server.GetDocuments("shop", "copy").Single();
            Assert.Equal("ann 35 False", doc["name"] + " " + doc["age"] + " " + doc.Contains("MongoDBDestination"));
        }

        [Fact]
        public void Destination_UpsertFindsTheDocumentsByTheLookupColumn()
        {
            _db.GetCollection<BsonDocument>("target").InsertOne(new BsonDocument { { "name", "ann" }, { "age", 1 } });
            var flow = new NoSqlFlow();
            var dest = flow.Add<MongoDBDestination>(_cm, "TableName", "target", "Operation", DestinationOperation.UpdateOrInsert, "ColumnsForLookup", "name");

            flow.Write(dest, People);

            Assert.Equal(new[] { "ann 35", "bob 25" }, _server.GetDocuments("shop", "target").Select(d => d["name"] + " " + d["age"]).OrderBy(s => s));
        }

        [Theory]
        [InlineData(DestinationOperation.UpdateOrInsert, "name", null)]
        [InlineData(DestinationOperation.UpdateOrInsert, "", "UpdateOrInsert operation needs the lookup columns")]
        public void Destination_ValidateAsksForLookupColumnsOfAnUpsert(DestinationOperation op, string lookup, string error)
        {
            _db.CreateCollection("copy");
            var flow = new NoSqlFlow();
            var dest = flow.Add<MongoDBDestination>(_cm, "TableName", "copy", "Operation", op, "ColumnsForLookup", lookup);
            flow.Upstream(dest, People);

            var status = dest.Validate();

            Assert.Equal(error == null ? DTSValidationStatus.VS_ISVALID : DTSValidationStatus.VS_ISBROKEN, status);
            Assert.Equal(error, flow.Events.Errors.Select(e => e.Substring(0, error?.Length ?? 0)).FirstOrDefault());
        }
    }
}
