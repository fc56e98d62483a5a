// The commands of the Amazon DynamoDB Execute SQL Task, run by the DynamoDB engine (written from the
// task and its editor, which names the command types). A command is JSON:
// { "command": "<DynamoDbCommandType>", "table": "<name>", ... } with, per command,
// keys {"Id":"S","Sort":"N"} (hash then range) and readCapacity/writeCapacity (CreateTable,
// CreateTableIfNotExists, UpdateTable), item / items (InsertRecord, BatchInsertRecords),
// key / keys (DeleteRecord, BatchDeleteRecords), key and set (UpdateRecord), limit (SelectQuery);
// Custom lists the tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Newtonsoft.Json.Linq;
using TelriTor.Common;
using TelriTor.Common.NoSql;

namespace TelriTor.AWS.Storage
{
    /// <summary>
    /// The command's "command" text is matched case-insensitively. An unknown or missing name makes
    /// Enum.Parse throw.
    /// </summary>
    public enum DynamoDbCommandType
    {
        Custom,
        CreateTable,
        CreateTableIfNotExists,
        UpdateTable,
        DropTable,
        DropTableIfExists,
        TableToMetaDataWithStats,
        InsertRecord,
        DeleteRecord,
        UpdateRecord,
        BatchInsertRecords,
        BatchDeleteRecords,
        SelectQuery
    }

    public partial class AmazonDynamoDBHelper
    {
        /// <summary>
        /// Runs the command; the result's first member is its value (a count, the table's item
        /// count or status), "items" holds the rows a SelectQuery reads.
        /// </summary>
        public JObject ExecuteCommand(string commandJson)
        {
            var cmd = JObject.Parse(commandJson);
            var type = (DynamoDbCommandType)Enum.Parse(typeof(DynamoDbCommandType), (string)cmd["command"], true);
            // Null when the command has no "table"; Custom does not use it.
            string table = (string)cmd["table"];
            var specs = new QuerySpecs(table);
            switch (type)
            {
                case DynamoDbCommandType.CreateTableIfNotExists:
                    // An existing table is left as it is: only its status is returned, and the
                    // command's keys and capacity are not applied.
                    if (TableExists(table)) return Status(table);
                    goto case DynamoDbCommandType.CreateTable;
                case DynamoDbCommandType.CreateTable:
                    // Key order matters: the first property is the hash key and later ones are
                    // range keys. Each value is the attribute type, such as "S" or "N".
                    var keys = ((JObject)cmd["keys"]).Properties().ToList();
                    CreateTable(table, new CreateTableRequest
                    {
                        KeySchema = keys.Select((k, i) => new KeySchemaElement(k.Name, i == 0 ? KeyType.HASH : KeyType.RANGE)).ToList(),
                        AttributeDefinitions = keys.Select(k => new AttributeDefinition(k.Name, new ScalarAttributeType((string)k.Value))).ToList(),
                        ProvisionedThroughput = Throughput(cmd)
                    });
                    // The status is read right after the request, so a new table may still report
                    // CREATING.
                    return Status(table);
                case DynamoDbCommandType.UpdateTable:
                    Client.UpdateTable(new UpdateTableRequest { TableName = table, ProvisionedThroughput = Throughput(cmd) });
                    return Status(table);
                case DynamoDbCommandType.DropTableIfExists:
                    // A missing table gives NOT_FOUND instead of an error.
                    if (!TableExists(table)) return new JObject(new JProperty("TableStatus", "NOT_FOUND"));
                    goto case DynamoDbCommandType.DropTable;
                case DynamoDbCommandType.DropTable:
                    DeleteTable(table);
                    return new JObject(new JProperty("TableStatus", "DELETED"));
                case DynamoDbCommandType.TableToMetaDataWithStats:
                    var info = Client.DescribeTable(table).Table;
                    return new JObject(new JProperty("ItemCount", info.ItemCount), new JProperty("TableSizeBytes", info.TableSizeBytes),
                        new JProperty("TableName", info.TableName), new JProperty("TableStatus", info.TableStatus.Value));
                case DynamoDbCommandType.InsertRecord:
                case DynamoDbCommandType.BatchInsertRecords:
                    // The member name selects the input: "item" holds one object and "items" a
                    // list.
                    return Write(specs, DataLoadMode.Insert, cmd, type == DynamoDbCommandType.InsertRecord ? "item" : "items");
                case DynamoDbCommandType.DeleteRecord:
                case DynamoDbCommandType.BatchDeleteRecords:
                    return Write(specs, DataLoadMode.Delete, cmd, type == DynamoDbCommandType.DeleteRecord ? "key" : "keys");
                case DynamoDbCommandType.UpdateRecord:
                    // The key is copied so the command is left unchanged, and set is merged over
                    // it. For example, key {"OrderId":"1001"} and set {"Total":99.5} give
                    // {"OrderId":"1001","Total":99.5}.
                    var item = (JObject)cmd["key"].DeepClone();
                    item.Merge(cmd["set"]);
                    return Write(specs, DataLoadMode.Update, new JObject(new JProperty("item", item)), "item");
                case DynamoDbCommandType.SelectQuery:
                    // A missing limit gives MaxRows 0.
                    specs.MaxRows = (long?)cmd["limit"] ?? 0;
                    var rows = QueryTable(specs, null);
                    // Each row is read back from its JSON text, so numbers, maps and lists come
                    // back as JSON values rather than strings.
                    return new JObject(new JProperty("count", rows.Count), new JProperty("items", new JArray(rows.Select(r => JObject.Parse(r.ToString())))));
                default:
                    // Reached by Custom.
                    var names = Client.ListTables(new ListTablesRequest()).TableNames;
                    return new JObject(new JProperty("count", names.Count), new JProperty("TableNames", new JArray(names)));
            }
        }

        static ProvisionedThroughput Throughput(JObject cmd)
        {
            // A missing capacity defaults to 5 units.
            return new ProvisionedThroughput((long?)cmd["readCapacity"] ?? 5, (long?)cmd["writeCapacity"] ?? 5);
        }

        JObject Status(string table)
        {
            return new JObject(new JProperty("TableStatus", Client.DescribeTable(table).Table.TableStatus.Value));
        }

        JObject Write(QuerySpecs specs, DataLoadMode mode, JObject cmd, string member)
        {
            var token = cmd[member];
            // Accepts one object or an array of objects; each element becomes one item.
            var docs = (token is JArray ? token.Children() : new[] { token }.AsEnumerable())
                .Select(t => new PartitionDocument(AmazonDynamoDBEntity.FromJson(t.ToString()), null)).ToList();
            specs.DataLoadMode = mode;
            InsertRecordBulk(docs, specs, null, null);
            // The number of documents sent, not a count reported by DynamoDB.
            return new JObject(new JProperty("count", docs.Count));
        }
    }

    /// <summary>
    /// Example commands the DynamoDB Execute SQL Task editor offers (written from its callers). The
    /// engine's commands have no secondary indexes or key conditions, so those examples give the
    /// key-only table and the table scan.
    /// </summary>
    public static class DynamoDbExamples
    {
        static string Cmd(string command, string rest = "")
        {
            // Every example targets the table "Orders".
            return "{ \"command\": \"" + command + "\", \"table\": \"Orders\"" + rest + " }";
        }

        public static string ExTableCreate() { return Cmd("CreateTable", ", \"keys\": { \"OrderId\": \"S\" }, \"readCapacity\": 5, \"writeCapacity\": 5"); }
        /// <summary>
        /// Two keys give a hash key and a range key, with the default capacity of 5.
        /// </summary>
        public static string ExTableCreateWithLocalSecondaryIndex() { return Cmd("CreateTable", ", \"keys\": { \"CustomerId\": \"S\", \"OrderDate\": \"S\" }"); }
        public static string ExUpdateTableThroughput() { return Cmd("UpdateTable", ", \"readCapacity\": 10, \"writeCapacity\": 10"); }
        public static string ExUpdateTableGlobalSecondaryIndex() { return ExUpdateTableThroughput(); }
        public static string ExTableDrop() { return Cmd("DropTable"); }
        /// <summary>
        /// Custom needs no table.
        /// </summary>
        public static string ExTableList() { return "{ \"command\": \"Custom\" }"; }
        public static string ExGetTableInfo() { return Cmd("TableToMetaDataWithStats"); }
        public static string ExGetTableInfo_Count() { return ExGetTableInfo(); }
        public static string ExGetTableInfo_TableSize() { return ExGetTableInfo(); }
        public static string ExGetTableInfo_IndexSize() { return ExGetTableInfo(); }
        public static string ExPutItem() { return Cmd("InsertRecord", ", \"item\": { \"OrderId\": \"1001\", \"Customer\": \"ALFKI\", \"Total\": 120.5 }"); }
        public static string ExDeleteItem() { return Cmd("DeleteRecord", ", \"key\": { \"OrderId\": \"1001\" }"); }
        public static string ExUpdateItem() { return Cmd("UpdateRecord", ", \"key\": { \"OrderId\": \"1001\" }, \"set\": { \"Total\": 99.5 }"); }
        public static string ExUpdateItemWithReservedWord() { return Cmd("UpdateRecord", ", \"key\": { \"OrderId\": \"1001\" }, \"set\": { \"Status\": \"Shipped\" }"); }
        public static string ExBatchInsertRecords() { return Cmd("BatchInsertRecords", ", \"items\": [ { \"OrderId\": \"1001\" }, { \"OrderId\": \"1002\" } ]"); }
        public static string ExBatchDeleteRecords() { return Cmd("BatchDeleteRecords", ", \"keys\": [ { \"OrderId\": \"1001\" }, { \"OrderId\": \"1002\" } ]"); }
        public static string ExQueryInScanMode() { return Cmd("SelectQuery"); }
        /// <summary>
        /// Both query examples run the same SelectQuery; limit sets MaxRows.
        /// </summary>
        public static string ExQueryInQueryMode() { return Cmd("SelectQuery", ", \"limit\": 100"); }
    }
}
