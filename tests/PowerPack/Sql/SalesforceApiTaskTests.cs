using System.Collections.Generic;
using System.Reflection;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Crm.Salesforce;
using TelriTor.PowerPack.ConnectionManager.SalesforceConnectionManager;
using TelriTor.PowerPack.Task.RestApiTask;
using TelriTor.PowerPack.Task.SalesforceApiTask;
using TelriTor.Stubs.Servers;
using Xunit;

namespace TelriTor.Tests.PowerPack.Sql
{
    /// <summary>
    /// The Salesforce API Task through its Salesforce connection against the partner SOAP API
    /// stand-in on 127.0.0.1 (stubs/SalesforceServer, started by the test).
    /// </summary>
    public class SalesforceApiTaskTests : System.IDisposable
    {
        /// <summary>
        /// The stub accepts only this user, password and token, which the manager below sends.
        /// </summary>
        readonly SalesforceServer _server = new SalesforceServer("ann@example.com", "pwd", "TOKEN");

        public SalesforceApiTaskTests()
        {
            _server.Start();
            // There are two accounts, so the WHERE clause must really pick Globex.
            var accounts = _server.AddObject("Account", "Name");
            accounts.Records.Add(new Dictionary<string, string> { { "Id", "001A" }, { "Name", "Acme" } });
            accounts.Records.Add(new Dictionary<string, string> { { "Id", "001B" }, { "Name", "Globex" } });
        }

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// The connection manager's own AcquireConnection checks the licence first; this one hands
        /// out the connection as its code after the check does.
        /// </summary>
        internal class BehindCheck : SalesforceConnectionManager
        {
            SalesforceConnection _con;

            public override object AcquireConnection(object txn) => AcquireConnection(txn, InnerConnection, ref _con);
        }

        [Fact]
        public void SoapQuery_ThroughTheConnectionsSession_PutsTheFilteredRecordIntoAVariable()
        {
            // ServiceType Other together with ServiceUrl aims the login at the stub's login URL.
            var cm = new BehindCheck { ServiceType = SalesforceServiceType.Other, ServiceUrl = _server.LoginUrl, AuthType = SalesforceAuthType.UserIdPassword, UserName = "ann@example.com", Password = "pwd", SecurityToken = "TOKEN" };
            var conns = new Connections();
            // No connection string is given, so the settings on the manager object are what the
            // task uses.
            conns.Add(TaskHost.Connection("SF", "ZS-SALESFORCE", cm));
            var vars = new Variables();
            vars.Add("Id", false, "User", "");
            // local-name() matches the elements whatever SOAP namespaces the response uses. The
            // expected Id "001B" belongs to Globex.
            var task = TaskHost.Load<SalesforceApiTask>("<SalesforceApiTask RequestUrlConnection=\"SF\" RequestMethod=\"POST\" RequestHeaders=\"Content-Type: text/xml\"" +
                " RequestData=\"&lt;query xmlns=&quot;urn:partner.soap.sforce.com&quot;&gt;&lt;queryString&gt;SELECT Id, Name FROM Account WHERE Name = 'Globex'&lt;/queryString&gt;&lt;/query&gt;\"" +
                " ResponseContentType=\"Xml\" ResponseContentFilter=\"//*[local-name()='records']/*[local-name()='Id']\" SaveResponse=\"True\" ResponseDataVariable=\"User::Id\" LogLevel=\"None\" />");
            var events = new Events();

            // ExecuteRequest is declared on RestApiTaskBase, so it is looked up there.
            var result = (DTSExecResult)typeof(RestApiTaskBase).GetMethod("ExecuteRequest", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(task, new object[] { conns, new VariableDispenser(vars), events, null });

            // On failure, the message lists the errors the task fired.
            Assert.True(result == DTSExecResult.Success, string.Join("; ", events.Errors));
            Assert.Equal("001B", vars["User::Id"].Value);
        }
    }
}
