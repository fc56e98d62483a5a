using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.UI.Controls.DtsGrid;
using TelriTor.Common.Xml;
using TelriTor.Json.Parser;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Task.JsonParserTask;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    [Collection("WinForms")]
    public class JsonParserTaskEditorTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Editor_ShowsTheTasksSettings_AndOnlyOkSavesAChangedMappingIntoTheTask(bool ok)
        {
            // Mappings are "Path=Target" strings split at '=', so a path must not hold '=' itself.
            var task = NewTask(ValueAccessMode.Connection, "", "$.Orders[0].OrderID=User::OrderId", "Store=MESSAGE");
            // Stored by connection name. The page shows the connection's ID, and OK saves the ID
            // in place of the name.
            task.SourceConnection = "OrdersFile";
            string[] shownPaths = null, shownTargets = null;
            string shownConnection = null;
            ValueAccessMode shownMode = ValueAccessMode.Direct;

            DialogResult result = ShowEditor(task, form =>
            {
                var source = DialogDriver.Find<PathSelection>(form, "pSource");
                shownMode = source.SelectedPathAccessMode;
                shownConnection = source.SelectedPathConnectionId;
                var table = Mappings(form);
                shownPaths = table.Rows.Cast<DataRow>().Select(r => (string)r["Path"]).ToArray();
                shownTargets = table.Rows.Cast<DataRow>().Select(r => (string)r["Target"]).ToArray();
                // Only the first row's target changes; the second must come back unchanged in both
                // cases.
                table.Rows[0]["Target"] = "User::Total";
                DialogDriver.Find<Button>(form, ok ? "btnOK" : "btnCancel").PerformClick();
            });

            // Cancel must leave TargetSettings and SourceConnection as they were.
            Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, result);
            Assert.Equal(ValueAccessMode.Connection, shownMode);
            Assert.Equal("{ORDERS}", shownConnection);
            Assert.Equal(new[] { "$.Orders[0].OrderID", "Store" }, shownPaths);
            Assert.Equal(new[] { "User::OrderId", "MESSAGE" }, shownTargets);
            var saved = XmlHelper.DeserializeFromString<JsonParserSetting>(task.TargetSettings);
            Assert.Equal(new[] { ok ? "User::Total" : "User::OrderId", "MESSAGE" }, saved.Mappings.Select(m => m.Target).ToArray());
            Assert.Equal(ok ? "{ORDERS}" : "OrdersFile", task.SourceConnection);
        }

        [Fact]
        public void SuggestColumns_MapsEachPropertyOfTheFilteredObject()
        {
            var task = NewTask(ValueAccessMode.Direct, "{ \"Orders\": [ { \"OrderID\": 1001, \"Total\": 99.25 } ] }");

            ShowEditor(task, form =>
            {
                // The path picks the first order object, and suggesting maps each of its
                // properties.
                DialogDriver.Find<TextBox>(form, "txtPath").Text = "$.Orders[0]";
                DialogDriver.Find<Button>(form, "cmdSuggestColumns").PerformClick();
                DialogDriver.Find<Button>(form, "btnOK").PerformClick();
            });

            var saved = XmlHelper.DeserializeFromString<JsonParserSetting>(task.TargetSettings);
            Assert.Equal("$.Orders[0]", saved.Path);
            // Suggested targets are type names: System.String, even for the numbers 1001 and
            // 99.25.
            Assert.Equal(new[] { "OrderID=System.String", "Total=System.String" }, saved.Mappings.Select(m => m.Path + "=" + m.Target).ToArray());
        }

        [Fact]
        public void ExpressionsButton_ShowsTheTasksProperties()
        {
            var task = NewTask(ValueAccessMode.Direct, "{ }");
            string[] shown = null;

            ShowEditor(task, form =>
            {
                EditorHost.Run(() => DialogDriver.Find<Button>(form, "btnExpressions").PerformClick(), dlg =>
                {
                    // Climbs from the selected item to the grid's root so that every category is
                    // searched.
                    GridItem root = DialogDriver.All<PropertyGrid>(dlg).Single().SelectedGridItem;
                    while (root.Parent != null)
                        root = root.Parent;
                    shown = Properties(root).ToArray();
                    DialogDriver.Cancel(dlg);
                });
                // The editor is cancelled after the expressions dialog has closed.
                DialogDriver.Find<Button>(form, "btnCancel").PerformClick();
            });

            Assert.Contains("SourceAccessMode", shown);
            Assert.Contains("TargetSettings", shown);
        }

        /// <summary>
        /// Depth-first over the grid items; only property items are yielded, while categories are
        /// walked into.
        /// </summary>
        static System.Collections.Generic.IEnumerable<string> Properties(GridItem item)
        {
            foreach (GridItem child in item.GridItems)
            {
                if (child.GridItemType == GridItemType.Property)
                    yield return child.PropertyDescriptor.Name;
                foreach (string name in Properties(child))
                    yield return name;
            }
        }

        static JsonParserTask NewTask(ValueAccessMode mode, string direct, params string[] mappings)
        {
            // The Path starts empty; a test that needs one sets it on the page.
            var setting = new JsonParserSetting { Path = "" };
            foreach (string m in mappings)
                setting.Mappings.Add(new JsonParserMapping { Path = m.Split('=')[0], Target = m.Split('=')[1] });
            return new JsonParserTask { SourceAccessMode = mode, SourceDirectValue = direct, TargetSettings = XmlHelper.Serialize(setting) };
        }

        /// <summary>
        /// Opens the task's editor as the designer does (a task host with the package's variables,
        /// the designer's connection service) and acts on it once it shows.
        /// </summary>
        static DialogResult ShowEditor(JsonParserTask task, Action<Form> onDialog)
        {
            var editor = new EditorHost(task);
            // The variables the mappings target: OrderId as an int, Total as a double.
            editor.Host.Variables.Add("OrderId", false, "User", 0);
            editor.Host.Variables.Add("Total", false, "User", 0d);
            // "{ORDERS}" is the ID the page shows and saves for the OrdersFile connection.
            editor.Connections.Add(new ConnectionManager("FILE") { Name = "OrdersFile", ID = "{ORDERS}", ConnectionString = "orders.json" });
            return editor.Show(onDialog);
        }

        /// <summary>
        /// The mappings grid's DataTable; edits made to it are what OK saves.
        /// </summary>
        static DataTable Mappings(Form form) => (DataTable)DialogDriver.Find<DtsCustomGrid>(form, "dgColumns").DataSource;
    }
}
