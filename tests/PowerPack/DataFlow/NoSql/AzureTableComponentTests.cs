using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.AzureTableStorageDestination;
using TelriTor.PowerPack.Adapter.AzureTableStorageSource;
using TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.NoSql
{
    /// <summary>
    /// Azure Table Storage Source and Destination through the Azure storage connection manager,
    /// against Azurite's table service on 127.0.0.1:10002.
    /// </summary>
    public class AzureTableComponentTests
    {
        readonly ConnectionManager _cm = NoSqlFlow.Connection(new AzureStorageConnectionManager(), NoSqlFlow.AzureConnStr);
        readonly CloudTableClient _tables = CloudStorageAccount.DevelopmentStorageAccount.CreateCloudTableClient();

        CloudTable NewTable(params (string pk, string rk, string name)[] rows)
        {
            var table = _tables.GetTableReference("t" + Guid.NewGuid().ToString("N").Substring(0, 12));
            table.CreateIfNotExists();
            foreach (var r in rows)
                table.Execute(TableOperation.Insert(new DynamicTableEntity(r.pk, r.rk) { Properties = { ["Name"] = new EntityProperty(r.name) } }));
            return table;
        }

        [Fact]
        public void Source_ReadsTheEntitiesIntoRows()
        {
            var table = NewTable(("p1", "1", "Ada"), ("p1", "2", "Alan"));
            var flow = new NoSqlFlow();
            var source = flow.Add<AzureTableStorageSource>(_cm, "TableName", table.Name);

            var rows = flow.Read(source);

            Assert.Equal(new[] { "1 Ada", "2 Alan" }, rows.Select(r => r["RowKey"] + " " + r["Name"]));
        }

        [Fact]
        public void Source_GivesTypedPropertiesTheirTypes()
        {
            var table = NewTable();
            table.Execute(TableOperation.Insert(new DynamicTableEntity("p1", "1") { Properties = { ["Age"] = new EntityProperty(35), ["Score"] = new EntityProperty(2.5), ["Active"] = new EntityProperty(true) } }));
            var flow = new NoSqlFlow();
            var source = flow.Add<AzureTableStorageSource>(_cm, "TableName", table.Name);

            var row = flow.Read(source).Single();

            Assert.Equal(new object[] { 35, 2.5, true }, new[] { row["Age"], row["Score"], row["Active"] });
        }

        [Fact]
        public void Destination_WritesTheRowsAsEntities()
        {
            var to = NewTable();
            var flow = new NoSqlFlow();
            var dest = flow.Add<AzureTableStorageDestination>(_cm, "TableName", to.Name);

            flow.Write(dest, "[ { \"PartitionKey\": \"p1\", \"RowKey\": \"1\", \"Name\": \"Ada\" }, { \"PartitionKey\": \"p1\", \"RowKey\": \"2\", \"Name\": \"Alan\" } ]");

            Assert.Equal(new[] { "1 Ada", "2 Alan" }, to.ExecuteQuery(new TableQuery<DynamicTableEntity>()).Select(e => e.RowKey + " " + e.Properties["Name"].StringValue));
        }

        [Theory]
        [InlineData("[ { \"PartitionKey\": \"p1\", \"RowKey\": \"1\" } ]", null)]
        [InlineData("[ { \"PartitionKey\": \"p1\", \"Name\": \"Ada\" } ]", "Please input column 'RowKey' to map one input column.")]
        public void Destination_ValidateWantsThePartitionAndRowKeyMapped(string rows, string error)
        {
            var flow = new NoSqlFlow();
            var dest = flow.Add<AzureTableStorageDestination>(_cm, "TableName", NewTable().Name);
            flow.Upstream(dest, rows);

            Assert.Equal(error == null ? DTSValidationStatus.VS_ISVALID : DTSValidationStatus.VS_ISBROKEN, dest.Validate());
            Assert.Equal(error, flow.Events.Errors.FirstOrDefault());
        }

        [Fact]
        public void Destination_RequiredColumnsAreFoundWhenNoContextIsGiven()
        {
            var flow = new NoSqlFlow();
            var dest = flow.Add<AzureTableStorageDestination>(_cm, "TableName", NewTable().Name);
            var required = (Func<INoSQLContext, string, List<IColumnInfo>>)typeof(NoSQLComponentBase).GetField("GetRequiredNoSQLColumns", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dest);

            Assert.Equal(new[] { "PartitionKey", "RowKey" }, required(null, "t").Select(c => c.Name));
        }
    }
}
