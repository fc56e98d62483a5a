using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI.Controls.DtsGrid;
using TelriTor.PowerPack.Adapter.GoogleAnalyticsSource;
using TelriTor.PowerPack.GoogleData;
using TelriTor.Stubs.Servers;
using TelriTor.Tests.PowerPack.DataFlow;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    /// <summary>
    /// The Google Analytics Source's editor on host/examples/google-analytics-flow.xml's source, as
    /// the host's edit opens it, with the example's service at the Google Analytics stand-in.
    /// </summary>
    [Collection("WinForms")]
    public class GoogleAnalyticsEditorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own server, which
        /// Dispose stops.
        /// </summary>
        readonly GoogleAnalyticsServer _server = TelriTor.Tests.GoogleData.GoogleAnalyticsTests.StartServer();
        readonly EditorHost _host = new EditorHost();
        readonly GoogleAnalyticsSource _source;

        public GoogleAnalyticsEditorTests()
        {
            var doc = new XmlDocument();
            // The example's fixed service address is replaced with this server's base URL before
            // the host reads the XML. The path climbs four levels from the test output directory.
            doc.LoadXml(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../host/examples/google-analytics-flow.xml")).Replace("http://127.0.0.1:8452", _server.HttpBaseUrl));
            // The host's private static ReadConnections and Design are reached by reflection, so
            // the connections and the source are built as the host builds them.
            var connections = (Connections)Host("Program", "ReadConnections", doc.DocumentElement);
            foreach (ConnectionManager cm in connections)
                _host.Connections.Add(cm);
            // The flow must hold exactly one Google Analytics Source.
            _source = ((List<PipelineComponent>)Host("Flow", "Design", doc.DocumentElement, connections)).OfType<GoogleAnalyticsSource>().Single();
            // Metadata is rebuilt before the editor opens, so the editor starts from current
            // columns.
            _source.ReinitializeMetaData();
        }

        public void Dispose() => _server.Dispose();

        static object Host(string type, string method, params object[] args) => typeof(TelriTor.Host.Program).Assembly.GetType("TelriTor.Host." + type)
            .GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        bool Edit(Action<Form> onDialog) => _host.EditComponent(_source, new Variables(), onDialog);

        // OK, answering Yes when asked whether to read the columns again for the changed query.
        static void Ok(Form form) => EditorHost.Run(() => EditorHost.Ok(form), question => question.DialogResult = DialogResult.Yes);

        string Prop(string name) => _source.ComponentMetaData.CustomPropertyCollection[name].Value.ToString();

        [Fact]
        public void Editor_ShowsTheStoredMetrics_OkSavesTheChangedOnesWhereTheSourceReadsThem()
        {
            // Registers ga:users as a METRIC on the server, so the columns read again after OK can
            // include it.
            _server.Columns["ga:users"] = "METRIC";
            object shown = null;

            Assert.True(Edit(form =>
            {
                shown = EditorHost.Set(form, "txtMetrics", "ga:sessions,ga:users");
                Ok(form);
            }));

            // Before the change, the editor showed the stored metric.
            Assert.Equal("ga:sessions", shown);
            Assert.Equal("ga:sessions,ga:users", Prop("Metrics"));
            // Column names drop the "ga:" prefix.
            Assert.Contains("users", _source.ComponentMetaData.OutputCollection[0].OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name));
        }

        [Fact]
        public void FilterForm_FilterSaved_ReachesTheSourcesRequestAndNarrowsItsRows()
        {
            Assert.True(Edit(form =>
            {
                // The browse button opens the filter form modally, so a nested Run drives it.
                EditorHost.Run(() => DialogDriver.Find<PathTextBox>(form, "txtFilters").BrowseButton.PerformClick(), filterForm =>
                {
                    var conditions = (DataTable)DialogDriver.Find<DtsCustomGrid>(filterForm, "grdDimension").DataSource;
                    // One condition row: dimension, operator, value.
                    conditions.Rows.Add("ga:country", "==", "Japan");
                    DialogDriver.Find<Button>(filterForm, "btnOK").PerformClick();
                });
                Ok(form);
            }));

            // Runs the edited source outside the designer: its own buffer manager, an empty
            // variable dispenser, connections acquired, pre-execute, then PrimeOutput.
            var bm = new DtsBufferManager(new[] { _source.ComponentMetaData });
            _source.BufferManager = bm;
            _source.VariableDispenser = new VariableDispenser(new Variables());
            _source.AcquireConnections(null);
            FlowHarness.PreExecuteBehindCheck(_source, typeof(GoogleDataComponentBase));
            var rows = FlowHarness.Rows(_source.ComponentMetaData.OutputCollection[0], FlowHarness.PrimeOutput(_source, bm), bm);
            // Only Japan remains, while the unfiltered preview also lists Chile, so the saved
            // filter narrowed the rows.
            Assert.Equal("Japan:7", string.Join(",", rows.Select(r => r["country"] + ":" + r["sessions"])));
        }

        [Fact]
        public void Preview_ShowsTheStandInsRows()
        {
            var shown = new List<string>();

            Edit(form =>
            {
                EditorHost.Run(() => DialogDriver.Find<Button>(form, "btnPreview").PerformClick(), preview =>
                {
                    foreach (DataGridViewRow row in DialogDriver.Find<DataGridView>(preview, "grid").Rows)
                        shown.Add(row.Cells["country"].Value + ":" + row.Cells["sessions"].Value);
                    // The preview is closed first, then the editor is cancelled so nothing is
                    // saved.
                    DialogDriver.Cancel(preview);
                });
                EditorHost.Ok(form, false);
            });

            // Rows come in the order the server returns them.
            Assert.Equal(new[] { "Chile:5", "Japan:7" }, shown);
        }
    }
}
