using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Crm;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.Stubs.Servers;
using Xunit;
using Record = TelriTor.Common.Data.Record;

namespace TelriTor.Tests.Crm
{
    /// <summary>
    /// Reads and writes Dynamics CRM records through the organization service stand-in
    /// (https on 127.0.0.1, OAuth client credentials).
    /// </summary>
    public class DynamicsCrmTests : IDisposable
    {
        /// <summary>
        /// These credentials must match the ClientId and default secret used by Connect.
        /// </summary>
        readonly CrmOrganizationServer _server = new CrmOrganizationServer("app-id", "app-secret");
        readonly CrmTable _accounts;

        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own server and an empty
        /// account table. Dispose stops the server.
        /// </summary>
        public DynamicsCrmTests()
        {
            // The stand-in's certificate is self-signed, made when it starts.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
            _server.Start();
            _accounts = _server.AddTable("account", "accountid", "name", "name", "numberofemployees:Integer", "revenue:Money");
        }

        public void Dispose() => _server.Dispose();

        DynamicsCrmConnection Connect(string secret = "app-secret") => new DynamicsCrmConnection
        {
            AuthType = DynamicsCrmAuthType.OAuth,
            ApiType = DynamicsCrmApiType.Soap2011,
            ServiceUrl = _server.OrganizationServiceUrl,
            TokenUrl = _server.TokenUrl,
            ClientId = "app-id",
            ClientSecret = secret,
        };

        /// <summary>
        /// Writes straight into the server's table, not through the connection, so reads start from
        /// known data.
        /// </summary>
        Guid AddAccount(string name, int employees)
        {
            Guid id = Guid.NewGuid();
            _accounts.Records.Add(new Dictionary<string, object> { { "accountid", id }, { "name", name }, { "numberofemployees", employees }, { "revenue", 10.5m } });
            return id;
        }

        static DynamicsCrmDataRequest WriteRequest(CrmDataWriteMode mode, params object[][] rows)
        {
            var cols = new List<IColumnInfo>
            {
                new ColumnInfoBaseGeneric("accountid", SsisDataType.Guid, 0, 0, 0, 0, null, true),
                new ColumnInfoBaseGeneric("name", SsisDataType.String, 100, 0, 0, 0, null, true),
                new ColumnInfoBaseGeneric("numberofemployees", SsisDataType.Int32, 0, 0, 0, 0, null, true),
            };
            // ContinueOnError gives every row its own result, and the tests report that result's
            // Error when Success is false.
            var request = new DynamicsCrmDataRequest { TableName = "account", WriteMode = mode, ContinueOnError = true };
            // Each row's values must be in the same order as cols.
            request.SetRecords(rows.Select(r => new Record(cols, r.ToList())).ToList(), cols);
            return request;
        }

        [Fact]
        public void GetCrmRows_ReadsRecordsByFetchXml()
        {
            AddAccount("Contoso", 12);
            AddAccount("Fabrikam", 40);

            var request = new DynamicsCrmDataRequest { AccessMode = DynamicsCrmDataAccessMode.Query,
                Query = "<fetch><entity name=\"account\"><attribute name=\"name\" /><attribute name=\"numberofemployees\" /><filter><condition attribute=\"name\" operator=\"eq\" value=\"Fabrikam\" /></filter></entity></fetch>" };
            // ToList is needed to read the rows, so the query runs and the filter has to leave
            // only Fabrikam. The employee count must come back as an int.
            var rows = Connect().GetCrmRows(request).ToList();

            var row = Assert.Single(rows);
            Assert.Equal("Fabrikam", row["name"]);
            Assert.Equal(40, row["numberofemployees"]);
        }

        [Fact]
        public void Query_ColumnsIncludeLinkEntityAttributes()
        {
            var request = new DynamicsCrmDataRequest { Query = "<fetch><entity name=\"account\"><attribute name=\"name\" />"
                + "<link-entity name=\"contact\" from=\"parentcustomerid\" to=\"accountid\" alias=\"c\"><attribute name=\"fullname\" /></link-entity></entity></fetch>" };

            // Link-entity attributes are keyed as alias.attribute and follow the entity's own
            // attributes in document order.
            Assert.Equal(new[] { "name", "c.fullname" }, request.QueryColumns.Keys.ToArray());
        }

        [Fact]
        public void SaveRecords_InsertsRecords()
        {
            // Rows are inserted with a null id, so the server assigns it. The first result's Id
            // must equal the stored accountid as text.
            var results = Connect().SaveRecords(WriteRequest(CrmDataWriteMode.Insert, new object[] { null, "Adatum", 3 }, new object[] { null, "Litware", 8 }), true).Cast<CrmSaveResult>().ToList();

            Assert.All(results, r => Assert.True(r.Success, r.Error));
            Assert.Equal(new[] { "Adatum", "Litware" }, _accounts.Records.Select(r => (string)r["name"]).ToArray());
            Assert.Equal(results[0].Id, _accounts.Records[0]["accountid"].ToString());
        }

        [Theory]
        [InlineData(CrmDataWriteMode.Update, "Contoso 2", 1)]
        [InlineData(CrmDataWriteMode.UpdateOrInsert, "Contoso 2", 1)]
        [InlineData(CrmDataWriteMode.Delete, null, 0)]
        public void SaveRecords_ChangesExistingRecordById(CrmDataWriteMode mode, string expectedName, int expectedCount)
        {
            Guid id = AddAccount("Contoso", 12);

            // The record is matched by its accountid, passed as a string. Update and
            // UpdateOrInsert change the one row without adding another, and Delete removes it.
            var result = (CrmSaveResult)Connect().SaveRecords(WriteRequest(mode, new object[] { id.ToString(), "Contoso 2", 13 }), true).Single();

            Assert.True(result.Success, result.Error);
            Assert.Equal(expectedCount, _accounts.Records.Count);
            if (expectedCount > 0) Assert.Equal(expectedName, _accounts.Records[0]["name"]);
        }

        [Fact]
        public void GetTables_AndFields_ComeFromMetadata()
        {
            var conn = Connect();

            Assert.Contains("account", conn.GetTables());
            Assert.Equal(new[] { "accountid", "name", "numberofemployees", "revenue" }, conn.GetTableFields("account").ToArray());
        }

        [Fact]
        public void Connect_WithWrongSecret_IsRefused()
        {
            Assert.ThrowsAny<Exception>(() => Connect("wrong").Connect());
        }

        [Fact]
        public void GetCrmRows_UnknownEntity_Throws()
        {
            var request = new DynamicsCrmDataRequest { AccessMode = DynamicsCrmDataAccessMode.Query, Query = "<fetch><entity name=\"nosuch\"><all-attributes /></entity></fetch>" };

            // ToList forces the query to run inside the lambda. The message must name the unknown
            // entity.
            var ex = Assert.ThrowsAny<Exception>(() => Connect().GetCrmRows(request).ToList());
            Assert.Contains("nosuch", ex.Message);
        }
    }
}
