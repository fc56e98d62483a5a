using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.PowerPack.Adapter.DynamicsCrmSource;
using TelriTor.PowerPack.Adapter.ExcelSource;
using TelriTor.PowerPack.Adapter.HtmlTableSource;
using TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager;
using TelriTor.PowerPack.Controls;
using TelriTor.Stubs.Servers;
using TelriTor.Tests.PowerPack.DataFlow;
using TelriTor.Tests.PowerPack.DataFlow.Crm;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    /// <summary>
    /// The source editors whose pages stand on SourcePropertyPageBase: each opens on the
    /// component's metadata, saves a setting changed on its page, and its page's external columns
    /// are those of the preview's rows.
    /// </summary>
    [Collection("WinForms")]
    public class SourceEditorTests
    {
        // Opens the component's editor with the connection; change acts on the dialog before OK.
        // Gives the Name:DataType of the columns the page's ProvideExternalColumns gives then.
        static string Edit(PipelineComponent c, ConnectionManager cm, Action<Form> change)
        {
            var host = new EditorHost();
            if (cm != null)
            {
                // The runtime connection gets both the manager and its ID. The host lists the same
                // manager, so the editor's picker and the component name the same connection.
                c.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = cm;
                c.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManagerID = cm.ID;
                host.Connections.Add(cm);
            }
            var info = new ComponentInfo { ForceLoad = true };
            // EditComponent has to report the edit as accepted; the component's saved properties
            // are checked only after that.
            Assert.True(host.EditComponent(c, new Variables(), form =>
            {
                change(form);
                // The columns are asked for after the change and before OK, so they reflect the
                // changed setting.
                EditorHost.Page<SourcePropertyPageBase>(form).ProvideExternalColumns(info);
                EditorHost.Ok(form);
            }));
            // ToDtsType gives type names such as DT_WSTR or DT_I4, as the assertions spell them.
            return string.Join(",", info.ExternalColumns.Select(col => col.Name + ":" + TelriTor.PowerPack.Common.SsisHelper.ToDtsType(col.DataTypeBase)));
        }

        // A setting changed in a property grid of the page, as the grid sets it.
        static void SetInGrid(Form form, string grid, string property, object value)
        {
            object o = ((PropertyGrid)form.Controls.Find(grid, true).Single()).SelectedObject;
            // The property is set through its descriptor, the way the grid sets it, not on the
            // component directly.
            TypeDescriptor.GetProperties(o)[property].SetValue(o, value);
        }

        static object Property(PipelineComponent c, string name) => c.ComponentMetaData.CustomPropertyCollection[name].Value;

        [Fact]
        public void DynamicsCrmSourceEditor_SavesTheEntityPicked_AndTakesItsColumnsFromTheService()
        {
            // This accepts any server certificate so the local HTTPS server can be reached. The
            // callback is process-wide and stays set after this test.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
            using (var server = new CrmOrganizationServer("app-id", "app-secret"))
            {
                server.Start();
                // numberofemployees is declared as Integer, which the page lists as DT_I4.
                var accounts = server.AddTable("account", "accountid", "name", "name", "numberofemployees:Integer");
                accounts.Records.Add(new Dictionary<string, object> { { "accountid", Guid.NewGuid() }, { "name", "Contoso" }, { "numberofemployees", 12 } });
                var cm = new DynamicsCrmComponentTests.BehindCheck { AuthType = DynamicsCrmAuthType.OAuth, ServiceUrl = server.OrganizationServiceUrl, TokenUrl = server.TokenUrl, ClientId = "app-id", ClientSecret = "app-secret" };
                cm.InnerConnection.ApiType = DynamicsCrmApiType.Soap2011;
                var source = new FlowHarness().Add<DynamicsCrmSource>("CRM");

                string cols = Edit(source, FlowHarness.Connection("ZS-DYNAMICS-CRM", cm, null), form => EditorHost.Set(form, "cboTable", "account"));

                Assert.Equal("account", Property(source, "TableName"));
                Assert.Equal("accountid:DT_GUID,name:DT_WSTR,numberofemployees:DT_I4", cols);
            }
        }

        [Fact]
        public void ExcelSourceEditor_SavesTheExcelOptionsOfItsOwnGrid_AndTakesTheSheetsColumns()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // This walks up from the test binaries until it finds the example workbook. If no
            // parent folder holds it, Parent becomes null and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, "host/examples/orders.xlsx")))
                dir = dir.Parent;
            var cm = FlowHarness.Connection("ZS-EXCEL", new ExcelConnectionManager(), "Path=" + Path.Combine(dir.FullName, "host/examples/orders.xlsx"));
            var source = new FlowHarness().Add<ExcelSource>("Excel", "TableName", "Orders");
            source.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = cm;
            // The metadata is built from the sheet before the editor opens, so the page opens on
            // the sheet's columns.
            source.ReinitializeMetaData();

            string cols = Edit(source, cm, form => SetInGrid(form, "propertyGridCustom", "SkipRows", 1));

            Assert.Equal(1, Property(source, "SkipRows"));
            Assert.Equal("OrderID:DT_R8,Customer:DT_WSTR,Total:DT_R8,Ordered:DT_DBTIMESTAMP", cols);
        }

        [Fact]
        public void HtmlTableSourceEditor_SavesTheTableNumber_AndTakesThatTablesColumns()
        {
            string file = Path.GetTempFileName();
            // The first table is a one-cell table and the second holds the orders under a header
            // row, so TableNumber 2 counts from 1.
            File.WriteAllText(file, "<html><body><table><tr><td>Home</td></tr></table><table><tr><th>Order ID</th><th>Customer</th><th>Total</th></tr>"
                + "<tr><td>1001</td><td>Ada Byron</td><td>120.5</td></tr></table></body></html>");
            try
            {
                var source = new FlowHarness().Add<HtmlTableSource>("HTML", "DirectValue", file);

                string cols = Edit(source, null, form => SetInGrid(form, "propertyGrid", "TableNumber", 2));

                Assert.Equal(2, Property(source, "TableNumber"));
                // The header "Order ID" becomes column OrderID, and _rowNumber and _groupName lead
                // the list. The value 1001 types as DT_I4 and 120.5 as DT_R8.
                Assert.Equal("_rowNumber:DT_I4,_groupName:DT_WSTR,OrderID:DT_I4,Customer:DT_WSTR,Total:DT_R8", cols);
            }
            finally
            {
                // The temporary file is deleted even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
