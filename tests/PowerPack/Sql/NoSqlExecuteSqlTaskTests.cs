using System;
using System.Data;
using System.Linq;
using System.Security;
using Microsoft.SqlServer.Dts.Runtime;
using MongoDB.Bson;
using MongoServerStandIn;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.AmazonDynamoDbExecuteSqlTask;
using TelriTor.PowerPack.Task.MongoDbExecuteSqlTask;
using Xunit;

namespace TelriTor.Tests.PowerPack.Sql
{
    /// <summary>
    /// The MongoDB and Amazon DynamoDB Execute SQL Tasks behind the licence check: statements run
    /// through the NoSQL engines against the MongoDB stand-in and dynalite, results into variables.
    /// </summary>
    public class NoSqlExecuteSqlTaskTests
    {
        static Variables NewVariables()
        {
            var vars = new Variables();
            vars.Add("TaskName", true, "System", "NoSQL SQL");
            vars.Add("Count", false, "User", 0);
            // Starts as null and receives a DataTable for FullResultset.
            vars.Add("Rows", false, "User", null);
            vars.Add("Json", false, "User", "");
            return vars;
        }

        /// <summary>
        /// Settings go in as XML attributes, the way the host loads them. The statement is escaped
        /// so that quotes and similar characters do not break the attribute.
        /// </summary>
        static T Task<T>(string resultType, string sql, string resultVar) where T : TelriTor.PowerPack.Common.DtsBaseTask, new() =>
            TaskHost.Load<T>("<" + typeof(T).Name + " Connection=\"Conn\" SqlStatementSourceType=\"DirectValue\" SqlStatementSource=\"" + SecurityElement.Escape(sql) +
                "\" ResultsetType=\"" + resultType + "\" ResultsetVariable=\"" + resultVar + "\" Timeout=\"30\" LogLevel=\"None\" />");

        static void Run(TelriTor.PowerPack.Common.DtsBaseTask task, ConnectionManager cm, Variables vars)
        {
            var conns = new Connections();
            conns.Add(cm);
            // PerformAction is declared on ExecuteSqlTaskBase, so that is the type searched.
            TaskHost.RunBehindCheck(task, typeof(ExecuteSqlTaskBase), "PerformAction", conns, vars, new Events());
        }

        [Fact]
        public void MongoDb_FindAndCountResultsGoIntoTheVariables()
        {
            using (var server = new MongoWireServer())
            {
                // Inserted with the driver directly: ann is 35 and bob is 25, so age > 30 matches
                // only ann, while the count covers both.
                new global::MongoDB.Driver.MongoClient("mongodb://" + server.HostAndPort).GetDatabase("shop").GetCollection<BsonDocument>("people")
                    .InsertMany(new[] { new BsonDocument { { "name", "ann" }, { "age", 35 } }, new BsonDocument { { "name", "bob" }, { "age", 25 } } });
                var cm = TaskHost.Connection("Conn", "ZS-MONGODB", new MongoDBConnectionManager(), "Host=" + server.HostAndPort + ";Database=shop");
                var vars = NewVariables();

                Run(Task<MongoDbExecuteSqlTask>("FullResultset", "{ command: 'find', table: 'people', $query: { filter: { age: { $gt: 30 } } } }", "User::Rows"), cm, vars);
                Run(Task<MongoDbExecuteSqlTask>("SingleValue", "{ command: 'count', table: 'people' }", "User::Count"), cm, vars);

                var rows = Assert.IsType<DataTable>(vars["User::Rows"].Value);
                Assert.Equal("ann", Assert.Single(rows.Rows.Cast<DataRow>())["name"]);
                Assert.Equal(2, vars["User::Count"].Value);
            }
        }

        [Fact]
        public void DynamoDb_CommandsChangeTheTableAndTheSelectFillsTheVariables()
        {
            // A fresh name on each run, "t" plus 12 hex digits, so reruns against the same
            // dynalite never meet an existing table.
            string table = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var cm = TaskHost.Connection("Conn", "ZS-AWS-STORAGE", new AmazonStorageConnectionManager(), "AccessKey=local;SecretKey=local;ServiceUrl=http://127.0.0.1:4567");
            var vars = NewVariables();

            // Order matters. Create, insert, set Ada's Age to 37, then delete Alan, which leaves
            // one row: Ada, 37.
            foreach (var command in new[]
            {
                "{ command: 'CreateTable', table: '" + table + "', keys: { Id: 'S' } }",
                "{ command: 'BatchInsertRecords', table: '" + table + "', items: [ { Id: '1', Name: 'Ada', Age: 36 }, { Id: '2', Name: 'Alan', Age: 41 } ] }",
                "{ command: 'UpdateRecord', table: '" + table + "', key: { Id: '1' }, set: { Age: 37 } }",
                "{ command: 'DeleteRecord', table: '" + table + "', key: { Id: '2' } }"
            })
                Run(Task<AmazonDynamoDbExecuteSqlTask>("None", command, ""), cm, vars);
            // With one row left, the full result must hold just Ada, and the single value asserted
            // below is 1.
            Run(Task<AmazonDynamoDbExecuteSqlTask>("FullResultset", "{ command: 'SelectQuery', table: '" + table + "' }", "User::Rows"), cm, vars);
            Run(Task<AmazonDynamoDbExecuteSqlTask>("SingleValue", "{ command: 'SelectQuery', table: '" + table + "' }", "User::Count"), cm, vars);

            var row = Assert.Single(Assert.IsType<DataTable>(vars["User::Rows"].Value).Rows.Cast<DataRow>());
            Assert.Equal("Ada 37", row["Name"] + " " + row["Age"]);
            Assert.Equal(1, vars["User::Count"].Value);
        }
    }
}
