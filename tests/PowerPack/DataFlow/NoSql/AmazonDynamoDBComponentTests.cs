using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination;
using TelriTor.PowerPack.Adapter.AmazonDynamoDBSource;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.NoSql
{
    /// <summary>
    /// Amazon DynamoDB Source and Destination through the Amazon storage connection manager and
    /// AmazonNoSQLFactory's engine, against dynalite on 127.0.0.1:4567.
    /// </summary>
    public class AmazonDynamoDBComponentTests
    {
        public const string ConnStr = "AccessKey=local;SecretKey=local;ServiceUrl=http://127.0.0.1:4567";
        public static readonly AmazonDynamoDBClient Dynamo = new AmazonDynamoDBClient("local", "local", new AmazonDynamoDBConfig { ServiceURL = "http://127.0.0.1:4567", AuthenticationRegion = "us-east-1" });
        readonly ConnectionManager _cm = NoSqlFlow.Connection(new AmazonStorageConnectionManager(), ConnStr);
        readonly string _table = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public AmazonDynamoDBComponentTests()
        {
            Dynamo.CreateTable(new CreateTableRequest(_table, new List<KeySchemaElement> { new KeySchemaElement("Id", KeyType.HASH) },
                new List<AttributeDefinition> { new AttributeDefinition("Id", ScalarAttributeType.S) }, new ProvisionedThroughput(5, 5)));
        }

        void Put(string id, string name, int age)
        {
            Dynamo.PutItem(_table, new Dictionary<string, AttributeValue> { ["Id"] = new AttributeValue(id), ["Name"] = new AttributeValue(name), ["Age"] = new AttributeValue { N = age.ToString() } });
        }

        string[] Items()
        {
            return Dynamo.Scan(new ScanRequest(_table)).Items.Select(i => i["Id"].S + " " + (i.ContainsKey("Name") ? i["Name"].S : "") + " " + (i.ContainsKey("Age") ? i["Age"].N : "")).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void Source_ScansAllItemsPageByPage()
        {
            Put("1", "Ada", 36);
            Put("2", "Alan", 41);
            Put("3", "Grace", 85);
            var flow = new NoSqlFlow();
            var source = flow.Add<AmazonDynamoDBSource>(_cm, "TableName", _table, "BatchSize", 1);

            var rows = flow.Read(source);

            Assert.Equal(new[] { "1 Ada 36", "2 Alan 41", "3 Grace 85" }, rows.Select(r => r["Id"] + " " + r["Name"] + " " + r["Age"]).OrderBy(s => s));
        }

        [Fact]
        public void Destination_PutsTheRowsAsItems()
        {
            var flow = new NoSqlFlow();
            var dest = flow.Add<AmazonDynamoDBDestination>(_cm, "TableName", _table);

            flow.Write(dest, "[ { \"Id\": \"1\", \"Name\": \"Ada\", \"Age\": 36 }, { \"Id\": \"2\", \"Name\": \"Alan\", \"Age\": 41 } ]");

            Assert.Equal(new[] { "1 Ada 36", "2 Alan 41" }, Items());
        }

        [Theory]
        [InlineData(DestinationOperation.Update, new[] { "1 Ada 37", "2 Alan 41" })]
        [InlineData(DestinationOperation.Delete, new[] { "2 Alan 41" })]
        public void Destination_UpdatesOrDeletesTheItemsOfTheKey(DestinationOperation op, string[] expected)
        {
            Put("1", "Ada", 36);
            Put("2", "Alan", 41);
            var flow = new NoSqlFlow();
            var dest = flow.Add<AmazonDynamoDBDestination>(_cm, "TableName", _table, "Operation", op);

            flow.Write(dest, "[ { \"Id\": \"1\", \"Age\": 37 } ]");

            Assert.Equal(expected, Items());
        }

        [Fact]
        public void Destination_RequiredColumnsAreFoundWhenNoContextIsGiven()
        {
            var flow = new NoSqlFlow();
            var dest = flow.Add<AmazonDynamoDBDestination>(_cm, "TableName", _table);
            var required = (Func<INoSQLContext, string, List<IColumnInfo>>)typeof(NoSQLComponentBase).GetField("GetRequiredNoSQLColumns", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dest);

            Assert.Equal(new[] { "Id" }, required(null, _table).Select(c => c.Name));
        }
    }
}
