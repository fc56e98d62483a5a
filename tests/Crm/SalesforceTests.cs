using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Crm;
using TelriTor.Crm.Salesforce;
using TelriTor.Stubs.Servers;
using Xunit;
using Record = TelriTor.Common.Data.Record;

namespace TelriTor.Tests.Crm
{
    /// <summary>
    /// Reads and writes Salesforce objects through the partner SOAP API stand-in on 127.0.0.1.
    /// </summary>
    public class SalesforceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own server and Account
        /// object and records never carry over between tests.
        /// </summary>
        readonly SalesforceServer _server = new SalesforceServer("ann@example.com", "pwd", "TOKEN");
        readonly SfObject _accounts;

        public SalesforceTests()
        {
            _server.Start();
            // The object is declared with a Name field and a NumberOfEmployees field typed int;
            // the tests below fill and read exactly these.
            _accounts = _server.AddObject("Account", "Name", "NumberOfEmployees:int");
        }

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// Only the password varies, so the refusal test differs from a good login by that one
        /// value. User name and token must match what the server was built with.
        /// </summary>
        SalesforceConnection Connect(string password = "pwd") => new SalesforceConnection
        {
            ServiceType = SalesforceServiceType.Other,
            ServiceUrl = _server.LoginUrl,
            AuthType = SalesforceAuthType.UserIdPassword,
            UserName = "ann@example.com",
            Password = password,
            SecurityToken = "TOKEN",
        };

        [Fact]
        public void GetCrmRows_ReadsSoqlQuery()
        {
            _accounts.Records.Add(new Dictionary<string, string> { { "Id", "001A" }, { "Name", "Acme" }, { "NumberOfEmployees", "5" } });
            _accounts.Records.Add(new Dictionary<string, string> { { "Id", "001B" }, { "Name", "Globex" }, { "NumberOfEmployees", "9" } });

            var request = new SalesforceDataRequest { AccessMode = SalesforceDataAccessMode.Query, Query = "SELECT Id, Name FROM Account WHERE Name = 'Globex'" };
            // Two records exist and only Globex matches the WHERE clause, so a single row proves
            // the filter was applied.
            var row = Assert.Single(Connect().GetCrmRows(request).ToList());

            Assert.Equal("001B", row["Id"]);
            Assert.Equal("Globex", row["Name"]);
        }

        [Fact]
        public void SaveRecords_InsertsABatch()
        {
            var cols = new List<IColumnInfo>
            {
                new ColumnInfoBaseGeneric("Name", SsisDataType.String, 100, 0, 0, 0, null, true),
                new ColumnInfoBaseGeneric("NumberOfEmployees", SsisDataType.Int32, 0, 0, 0, 0, null, true),
            };
            var request = new SalesforceDataRequest { TableName = "Account", WriteMode = CrmDataWriteMode.Insert };
            // Values follow the order of cols (Name, then NumberOfEmployees), so row i holds "Co
            // i" and i.
            request.SetRecords(Enumerable.Range(1, 3).Select(i => new Record(cols, new List<object> { "Co " + i, i })).ToList(), cols);

            var results = Connect().SaveRecords(request, true).Cast<CrmSaveResult>().ToList();

            // Passing r.Error as the message shows the server's reason when a row fails.
            Assert.All(results, r => Assert.True(r.Success, r.Error));
            Assert.Equal(new[] { "Co 1", "Co 2", "Co 3" }, _accounts.Records.Select(r => r["Name"]).ToArray());
        }

        [Fact]
        public void Connect_WithWrongPassword_IsRefused()
        {
            var ex = Assert.ThrowsAny<Exception>(() => Connect("bad").Connect());
            Assert.Contains("INVALID_LOGIN", ex.Message);
        }

        [Fact]
        public void GetCrmRows_UnknownObject_Throws()
        {
            var request = new SalesforceDataRequest { AccessMode = SalesforceDataAccessMode.Query, Query = "SELECT Id FROM Nope" };

            // ToList reads the rows inside the lambda, so an error raised while enumerating is
            // still caught by ThrowsAny.
            var ex = Assert.ThrowsAny<Exception>(() => Connect().GetCrmRows(request).ToList());
            Assert.Contains("Nope", ex.Message);
        }
    }
}
