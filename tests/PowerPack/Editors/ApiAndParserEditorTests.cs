using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Adapter.WebApiDestination;
using TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager;
using TelriTor.PowerPack.ConnectionManager.HttpConnectionManager;
using TelriTor.PowerPack.Transform.CsvParserTransform;
using TelriTor.Tests.PowerPack.DataFlow;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    [Collection("WinForms")]
    public class ApiAndParserEditorTests
    {
        /// <summary>
        /// Sets a property on the object the editor's grid shows, as a user editing the grid would;
        /// the named property must exist on that object, or the indexer gives null and the call
        /// throws.
        /// </summary>
        static void SetInGrid(Form form, string property, object value)
        {
            object edited = DialogDriver.Find<PropertyGrid>(form, "propertyGrid").SelectedObject;
            TypeDescriptor.GetProperties(edited)[property].SetValue(edited, value);
        }

        // The picker lists only the HTTP and OAuth connections; OK saves the URL edited in the grid
        // and the picked connection as the runtime connection.
        [Fact]
        public void WebApiDestinationEditor_OkSavesTheUrlAndThePickedConnection()
        {
            var flow = new FlowHarness();
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", "[{\"OrderID\":1001}]");
            var editor = new EditorHost();
            // The Excel connection is added so that the picker can be checked to leave it out.
            editor.Connections.Add(new ConnectionManager("ZS-EXCEL") { Name = "Book", InnerObject = new ExcelConnectionManager() });
            var old = new ConnectionManager("ZS-HTTP") { Name = "Old", InnerObject = new HttpConnectionManager(), ConnectionString = "Url=http://127.0.0.1:8080/old" };
            var web = new ConnectionManager("ZS-HTTP") { Name = "Web", InnerObject = new HttpConnectionManager(), ConnectionString = "Url=http://127.0.0.1:8080/api" };
            editor.Connections.Add(old);
            editor.Connections.Add(web);
            var dest = flow.Add<WebApiDestination>("Web API");
            dest.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = old; // its metadata is built through it
            flow.Connect(source, dest);
            const string url = "http://127.0.0.1:8080/api/orders/<%OrderID%>";

            bool ok = editor.EditComponent(dest, new Variables(), form =>
            {
                var picker = DialogDriver.Find<ComboBox>(form, "cboConnection");
                // Only the two HTTP connections appear, in the order they were added, so index 1
                // is Web.
                Assert.Equal(new[] { "Old", "Web" }, picker.Items.Cast<ListItem>().Select(i => i.Text));
                picker.SelectedIndex = 1;
                SetInGrid(form, "HttpRequestUrl", url);
                EditorHost.Ok(form);
            });

            Assert.True(ok);
            Assert.Equal(url, dest.ComponentMetaData.CustomPropertyCollection["HttpRequestUrl"].Value);
            // The runtime connection now points at Web by ID, where it pointed at Old before.
            Assert.Equal(web.ID, dest.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManagerID);
        }

        // The parser reads the column picked on the page (not the first upstream one) with the
        // delimiter set in the grid, and its columns are rebuilt from the sample with it.
        [Fact]
        public void CsvParserEditor_OkMakesThePickedColumnTheDocumentAndRebuildsTheColumns()
        {
            var flow = new FlowHarness();
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", "[{\"Store\":\"North\",\"Doc\":\"id;item\\r\\n1;pen\"}]");
            // The sample's row (0;box) differs from the upstream document's row (1;pen), so the
            // rows that come out show which one was parsed.
            var csv = flow.Add<CsvParserTransform>("Csv", "StreamRequestData", "id;item\r\n0;box");
            flow.Connect(source, csv);

            bool ok = new EditorHost().EditComponent(csv, new Variables(), form =>
            {
                var column = DialogDriver.Find<ComboBox>(form, "cboInputColumn");
                // Item texts start with the column name and a space; Single throws if no item or
                // more than one item matches.
                column.SelectedItem = column.Items.Cast<ListItem>().Single(i => i.Text.StartsWith("Doc "));
                // With another delimiter, "id;item" would read as a single column.
                SetInGrid(form, "ColumnDelimiter", ";");
                EditorHost.Ok(form);
            });

            Assert.True(ok);
            var output = csv.ComponentMetaData.OutputCollection[0];
            Assert.Equal(new[] { "id", "item" }, output.OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name));
            var rows = FlowHarness.Rows(output, flow.Transform(csv, flow.Prime(source)), (DtsBufferManager)csv.BufferManager);
            // Only the upstream row comes out, joined here as id|item.
            Assert.Equal(new[] { "1|pen" }, rows.Select(r => r["id"] + "|" + r["item"]));
        }
    }
}
