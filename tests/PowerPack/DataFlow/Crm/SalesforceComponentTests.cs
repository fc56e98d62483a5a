using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Crm.Salesforce;
using TelriTor.PowerPack.Adapter.SalesforceDestination;
using TelriTor.PowerPack.Adapter.SalesforceSource;
using TelriTor.PowerPack.CrmData;
using TelriTor.Stubs.Servers;
using TelriTor.Tests.PowerPack.Sql;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Crm
{
    /// <summary>
    /// The Salesforce Source and Destination in a data flow behind their licence checks, through
    /// the Salesforce connection manager, against the partner SOAP API stand-in on 127.0.0.1.
    /// </summary>
    public class SalesforceComponentTests : IDisposable
    {
        readonly SalesforceServer _server = new SalesforceServer("ann@example.com", "pwd", "TOKEN");
        readonly SfObject _accounts;
        readonly FlowHarness _flow = new FlowHarness();

        public SalesforceComponentTests()
        {
            _server.Start();
            // Code is an external id field, the key the Upsert case matches on.
            _accounts = _server.AddObject("Account", "Name", "NumberOfEmployees:int", "Code:string:externalId");
            foreach (var name in new[] { "Acme", "Globex", "Initech" })
                _accounts.Records.Add(new Dictionary<string, string> { { "Id", "001" + name }, { "Name", name }, { "NumberOfEmployees", name.Length.ToString() }, { "Code", "C-" + name } });
        }

        public void Dispose() => _server.Dispose();

        T Add<T>(params object[] props) where T : CrmComponentBase, new() =>
            _flow.AddConnected<T>(new SalesforceApiTaskTests.BehindCheck { ServiceType = SalesforceServiceType.Other, ServiceUrl = _server.LoginUrl, AuthType = SalesforceAuthType.UserIdPassword, UserName = "ann@example.com", Password = "pwd", SecurityToken = "TOKEN" }, props);

        [Theory]
        [InlineData(SalesforceDataAccessMode.Query, 2000, "Acme:4,Initech:7")]
        [InlineData(SalesforceDataAccessMode.Query, 1, "Acme:4,Initech:7")]
        [InlineData(SalesforceDataAccessMode.Table, 2, "Acme:4,Globex:6,Initech:7")]
        public void Source_ReadsTheQueryOrObjectIntoRows_PagingThroughQueryMore(SalesforceDataAccessMode mode, int batchSize, string expected)
        {
            var source = Add<SalesforceSource>("AccessMode", mode, "TableName", "Account", "Query", "SELECT Id, Name, NumberOfEmployees FROM Account WHERE Name != 'Globex'", "BatchSize", batchSize);

            var rows = _flow.ReadBehindCheck(source, typeof(CrmComponentBase), "LoadRequestSettings");

            Assert.Equal(expected, string.Join(",", rows.Select(r => r["Name"] + ":" + r["NumberOfEmployees"])));
        }

        [Theory]
        [InlineData(SalesforceDataWriteMode.Insert, "", "[{ 'Name': 'Hooli', 'NumberOfEmployees': 9 }]", "Acme:4,Globex:6,Initech:7,Hooli:9")]
        [InlineData(SalesforceDataWriteMode.Update, "", "[{ 'Id': '001Globex', 'Name': 'Globex 2' }]", "Acme:4,Globex 2:6,Initech:7")]
        [InlineData(SalesforceDataWriteMode.Upsert, "Code", "[{ 'Code': 'C-Acme', 'Name': 'Acme', 'NumberOfEmployees': 5 }, { 'Code': 'C-Hooli', 'Name': 'Hooli', 'NumberOfEmployees': 1 }]", "Acme:5,Globex:6,Initech:7,Hooli:1")]
        [InlineData(SalesforceDataWriteMode.Delete, "Id", "[{ 'Id': '001Acme' }]", "Globex:6,Initech:7")]
        public void Destination_WritesTheInputRowsWithItsOperation(SalesforceDataWriteMode mode, string keyField, string json, string expected)
        {
            var dest = Add<SalesforceDestination>("Operation", mode, "TableName", "Account", "UpsertKeyField", keyField);

            _flow.WriteBehindCheck(_flow.RowsInto(dest, json), dest, typeof(CrmComponentBase), "LoadRequestSettings");

            Assert.Empty(_flow.Events.Errors);
            Assert.Equal(expected, string.Join(",", _accounts.Records.Select(r => r["Name"] + ":" + (r.ContainsKey("NumberOfEmployees") ? r["NumberOfEmployees"] : ""))));
        }

        [Fact]
        public void Destination_SendsARecordTheServerRefusesToTheErrorOutput()
        {
            var dest = Add<SalesforceDestination>("Operation", SalesforceDataWriteMode.Update, "TableName", "Account");
            // No record has the id 001Nope, so the server refuses that row.
            var rows = _flow.RowsInto(dest, "[{ 'Id': '001Nope', 'Name': 'X' }, { 'Id': '001Acme', 'Name': 'Acme 2' }]");
            dest.ComponentMetaData.InputCollection[0].ErrorRowDisposition = DTSRowDisposition.RD_RedirectRow;

            var buffer = _flow.WriteBehindCheck(rows, dest, typeof(CrmComponentBase), "LoadRequestSettings");

            var errorOutput = dest.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().Single(o => o.IsErrorOut);
            Assert.Equal(new[] { errorOutput.ID, -1 }, new[] { buffer.DirectedTo(0), buffer.DirectedTo(1) });
            Assert.Equal("Acme 2", _accounts.Records[0]["Name"]);
        }

        [Theory]
        [InlineData(SalesforceDataWriteMode.Insert, 200, "", null)]
        [InlineData(SalesforceDataWriteMode.Insert, 201, "", "Max batch size cannot be more then 200 for non-bulk mode")]
        [InlineData(SalesforceDataWriteMode.Update, 200, "", "'Id' is required col with mode 'Update'")]
        [InlineData(SalesforceDataWriteMode.Upsert, 200, "", "KeyColumn is required with mode 'Merge'")]
        [InlineData(SalesforceDataWriteMode.Upsert, 200, "Code", "'Code' col is required with mode 'UpdateOrInsert' in 'External Key' property")]
        public void DestinationValidate_ChecksBatchSizeAndKeyColumns(SalesforceDataWriteMode mode, int batchSize, string keyField, string error)
        {
            var dest = Add<SalesforceDestination>("Operation", mode, "TableName", "Account", "BatchSize", batchSize, "UpsertKeyField", keyField);
            // The only input column is Name, so neither Id nor Code is among the input columns
            // that Validate checks.
            _flow.RowsInto(dest, "[{ 'Name': 'X' }]");

            var status = dest.Validate();

            Assert.Equal(error == null ? DTSValidationStatus.VS_ISVALID : DTSValidationStatus.VS_ISBROKEN, status);
            if (error == null) Assert.Empty(_flow.Events.Errors);
            else Assert.StartsWith(error, Assert.Single(_flow.Events.Errors));
        }
    }
}
