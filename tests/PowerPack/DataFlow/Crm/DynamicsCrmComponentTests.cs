using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.PowerPack.Adapter.DynamicsCrmDestination;
using TelriTor.PowerPack.Adapter.DynamicsCrmSource;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Adapter.TrashDestination;
using TelriTor.PowerPack.ConnectionManager.DynamicsCrmConnectionManager;
using TelriTor.PowerPack.CrmData;
using TelriTor.Stubs.Servers;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Crm
{
    /// <summary>
    /// The Dynamics CRM Source and Destination in a data flow behind their licence checks, through
    /// the Dynamics CRM connection manager, against the organization service stand-in (https on
    /// 127.0.0.1, OAuth client credentials).
    /// </summary>
    public class DynamicsCrmComponentTests : IDisposable
    {
        readonly CrmOrganizationServer _server = new CrmOrganizationServer("app-id", "app-secret");
        readonly CrmTable _accounts;
        readonly FlowHarness _flow = new FlowHarness();
        /// <summary>
        /// The fixed id of the first account, so the Update and Delete rows can name it.
        /// </summary>
        const string Contoso = "11111111-2222-3333-4444-555555555555";

        /// <summary>
        /// Each test gets a new server with three accounts. The certificate callback sits on the
        /// static ServicePointManager, so it stays set for the whole process.
        /// </summary>
        public DynamicsCrmComponentTests()
        {
            // The stand-in's certificate is self-signed, made when it starts.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
            _server.Start();
            // numberofemployees is typed Integer and primarycontactid is a Lookup, whose target
            // entity is set on the next line.
            _accounts = _server.AddTable("account", "accountid", "name", "name", "numberofemployees:Integer", "primarycontactid:Lookup");
            _accounts.LookupTargets["primarycontactid"] = "contact";
            // Records keep insertion order (Contoso, Fabrikam, Litware), so records added by a
            // test start at index 3.
            foreach (var a in new[] { Tuple.Create(new Guid(Contoso), "Contoso", 12), Tuple.Create(Guid.NewGuid(), "Fabrikam", 40), Tuple.Create(Guid.NewGuid(), "Litware", 3) })
                _accounts.Records.Add(new Dictionary<string, object> { { "accountid", a.Item1 }, { "name", a.Item2 }, { "numberofemployees", a.Item3 } });
        }

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// The connection manager's own AcquireConnection checks the licence first; this one hands
        /// out the connection as its code after the check does.
        /// </summary>
        internal class BehindCheck : DynamicsCrmConnectionManager
        {
            DynamicsCrmConnection _con;

            public override object AcquireConnection(object txn) => AcquireConnection(txn, InnerConnection, ref _con);
        }

        T Add<T>(params object[] props) where T : CrmComponentBase, new()
        {
            var cm = new BehindCheck { AuthType = DynamicsCrmAuthType.OAuth, ServiceUrl = _server.OrganizationServiceUrl, TokenUrl = _server.TokenUrl, ClientId = "app-id", ClientSecret = "app-secret" };
            cm.InnerConnection.ApiType = DynamicsCrmApiType.Soap2011;
            return _flow.AddConnected<T>(cm, props);
        }

        [Theory]
        [InlineData(DynamicsCrmDataAccessMode.Table, 1, "Contoso:12,Fabrikam:40,Litware:3")]
        [InlineData(DynamicsCrmDataAccessMode.Query, 2000, "Contoso:12,Litware:3")]
        [InlineData(DynamicsCrmDataAccessMode.Query, 1, "Contoso:12,Litware:3")]
        public void Source_ReadsTheEntityOrFetchXmlIntoRows_PageByPage(DynamicsCrmDataAccessMode mode, int batchSize, string expected)
        {
            // Table mode reads all three accounts, while the FetchXML in Query mode drops
            // Fabrikam. A BatchSize of 1 forces one page per record, so the paging path runs.
            var source = Add<DynamicsCrmSource>("AccessMode", mode, "TableName", "account", "BatchSize", batchSize,
                "Query", "<fetch><entity name=\"account\"><attribute name=\"name\" /><attribute name=\"numberofemployees\" /><filter><condition attribute=\"name\" operator=\"ne\" value=\"Fabrikam\" /></filter></entity></fetch>");

            var rows = _flow.ReadBehindCheck(source, typeof(CrmComponentBase), "GetAllPropValues");

            Assert.Equal(expected, string.Join(",", rows.Select(r => r["name"] + ":" + r["numberofemployees"])));
        }

        PipelineBuffer Write(DynamicsCrmDataWriteMode mode, string json, params object[] props) => Write(mode, json, null, props);

        PipelineBuffer Write(DynamicsCrmDataWriteMode mode, string json, Action<DynamicsCrmDestination> design, params object[] props)
        {
            var dest = Add<DynamicsCrmDestination>(new object[] { "Operation", mode, "TableName", "account" }.Concat(props).ToArray());
            var rows = _flow.RowsInto(dest, json);
            // The design step runs after the input rows are attached and before the write, so a
            // test can add paths or change the error disposition.
            design?.Invoke(dest);
            return _flow.WriteBehindCheck(rows, dest, typeof(CrmComponentBase), "LoadComponentProperties");
        }

        [Theory]
        [InlineData(DynamicsCrmDataWriteMode.Insert, "[{ 'name': 'Adatum', 'numberofemployees': 5 }]", "Contoso:12,Fabrikam:40,Litware:3,Adatum:5")]
        [InlineData(DynamicsCrmDataWriteMode.Update, "[{ 'accountid': '" + Contoso + "', 'name': 'Contoso 2' }]", "Contoso 2:12,Fabrikam:40,Litware:3")]
        [InlineData(DynamicsCrmDataWriteMode.UpdateOrInsert, "[{ 'accountid': '" + Contoso + "', 'name': 'Contoso 2', 'numberofemployees': 13 }, { 'accountid': '99999999-2222-3333-4444-555555555555', 'name': 'Adatum', 'numberofemployees': 1 }]", "Contoso 2:13,Fabrikam:40,Litware:3,Adatum:1")]
        [InlineData(DynamicsCrmDataWriteMode.Delete, "[{ 'accountid': '" + Contoso + "' }]", "Fabrikam:40,Litware:3")]
        public void Destination_WritesTheInputRowsWithItsOperation(DynamicsCrmDataWriteMode mode, string json, string expected)
        {
            Write(mode, json);

            Assert.Empty(_flow.Events.Errors);
            // A record without numberofemployees prints as "name:".
            Assert.Equal(expected, string.Join(",", _accounts.Records.Select(r => r["name"] + ":" + (r.ContainsKey("numberofemployees") ? r["numberofemployees"] : ""))));
        }

        [Fact]
        public void Destination_InBatchesOfTwo_GivesEachRowTheIdOfItsNewRecord()
        {
            IDTSOutput100 newRows = null;
            DynamicsCrmDestination destination = null;
            var buffer = Write(DynamicsCrmDataWriteMode.Insert, "[{ 'name': 'A' }, { 'name': 'B' }, { 'name': 'C' }]", dest =>
            {
                destination = dest;
                newRows = dest.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().Single(o => o.Name == "New Records Output");
                // Attaching a destination gives the New Records Output a path in the flow.
                var trash = _flow.Add<TrashDestination>("Trash");
                ((DtsInput)trash.ComponentMetaData.InputCollection[0]).AttachTo(newRows);
            }, "BatchSize", 2);

            // Finds the CrmRecordId column by its lineage id in that output's buffer, which the
            // same buffer object serves.
            var idCol = destination.BufferManager.FindColumnByLineageID(newRows.Buffer, newRows.OutputColumnCollection["CrmRecordId"].LineageID);
            // Three rows in batches of two give one full batch and one of a single row, and every
            // row must still get its id.
            for (int row = 0; row < 3; row++)
            {
                buffer.CurrentRow = row;
                Assert.Equal(newRows.ID, buffer.DirectedTo(row));
                // New records land after the three seeded ones, so row n matches Records[3 + n].
                Assert.Equal(_accounts.Records[3 + row]["accountid"].ToString(), buffer[idCol]);
            }
        }

        [Fact]
        public void Destination_WritesALookupColumnAsAReferenceToItsTargetEntity()
        {
            var contact = Guid.NewGuid();

            Write(DynamicsCrmDataWriteMode.Insert, "[{ 'name': 'Adatum', 'primarycontactid': '" + contact + "' }]");

            Assert.Equal(Tuple.Create("contact", contact), _accounts.Records[3]["primarycontactid"]);
        }

        [Fact]
        public void Destination_SendsARecordTheServerRefusesToTheErrorOutput()
        {
            int errorOutputId = 0;
            // The first row's id matches no record, so its update is refused. With RedirectRow it
            // goes to the error output, while the second row is still written and is not
            // redirected.
            var buffer = Write(DynamicsCrmDataWriteMode.Update, "[{ 'accountid': '" + Guid.NewGuid() + "', 'name': 'X' }, { 'accountid': '" + Contoso + "', 'name': 'Contoso 2' }]", dest =>
            {
                dest.ComponentMetaData.InputCollection[0].ErrorRowDisposition = DTSRowDisposition.RD_RedirectRow;
                errorOutputId = dest.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().Single(o => o.IsErrorOut).ID;
            });

            Assert.Equal(new[] { errorOutputId, -1 }, new[] { buffer.DirectedTo(0), buffer.DirectedTo(1) });
            Assert.Equal("Contoso 2", _accounts.Records[0]["name"]);
        }

        [Fact]
        public void ConnectionManager_SaveAndLoad_KeepsSettingsAndSecretsApartFromConnectionString()
        {
            var doc = new XmlDocument();
            var saved = new DynamicsCrmConnectionManager { ServiceUrl = _server.OrganizationServiceUrl, ClientId = "app-id", ClientSecret = "app-secret" };
            saved.InnerConnection.ApiType = DynamicsCrmApiType.Soap2011;
            saved.SaveToXML(doc, null);

            // The secret stays out of the ConnectionString attribute, yet the load below restores
            // it, so it is kept elsewhere in the saved element.
            Assert.DoesNotContain("app-secret", doc.DocumentElement.GetAttribute("ConnectionString"));
            var loaded = new DynamicsCrmConnectionManager();
            loaded.LoadFromXML(doc.DocumentElement, null);
            Assert.Equal("app-secret", loaded.InnerConnection.ClientSecret);
            Assert.Equal(_server.OrganizationServiceUrl, loaded.ServiceUrl);
            Assert.Equal(DynamicsCrmApiType.Soap2011, loaded.InnerConnection.ApiType);
        }
    }
}
