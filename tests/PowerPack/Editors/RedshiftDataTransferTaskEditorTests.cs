using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager;
using TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask;
using TelriTor.Tests.PowerPack.Sql;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    [Collection("WinForms")]
    public class RedshiftDataTransferTaskEditorTests
    {
        /// <summary>
        /// The task is loaded from XML as a package would load it; MaxRowsPerFile 1000000 is the
        /// value the grid should show.
        /// </summary>
        static AmazonRedshiftDataTransferTask Load() => TaskHost.Load<AmazonRedshiftDataTransferTask>("<AmazonRedshiftDataTransferTask Action=\"LoadDataFromSourceQuery\"" +
            " SourceQuery=\"select 1\" TargetStagePath=\"bucket/stage/\" TargetTable=\"customers\" MaxRowsPerFile=\"1000000\" />");

        [Fact]
        public void Editor_OkSavesASettingChangedInThePagesGrid()
        {
            var task = Load();
            object shown = null;

            DialogResult result = new EditorHost(task).Show(form =>
            {
                // Single() throws if the form has no grid of that name or more than one.
                var settings = ((PropertyGrid)form.Controls.Find("gridSettings", true).Single()).SelectedObject;
                var maxRows = TypeDescriptor.GetProperties(settings)["MaxRowsPerFile"];
                shown = maxRows.GetValue(settings);
                // The property is a long (the loaded value reads back as 1000000L), so the new
                // value has to be passed as 500L.
                maxRows.SetValue(settings, 500L);
                EditorHost.Ok(form);
            });

            var doc = new XmlDocument();
            task.SaveToXML(doc, null);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(1000000L, shown);
            // The saved XML keeps the number as attribute text, so 500 is compared as "500".
            Assert.Equal("500", doc.DocumentElement.GetAttribute("MaxRowsPerFile"));
        }

        [Fact]
        public void SourceAndTargetChosenInTheirOptions_ReachArgs()
        {
            var task = Load();
            var host = new EditorHost(task);
            var pg = TaskHost.Connection("Pg", "ZS-POSTGRESQL", new PostgreSqlConnectionManager(), TaskHost.PgConnStr);
            // Both the PostgreSQL and the Redshift connection use the same connection string; they
            // differ only in type and manager.
            var redshift = TaskHost.Connection("Redshift", "ZS-AWS-REDSHIFT", new AmazonRedshiftConnectionManager(), TaskHost.PgConnStr);
            var s3 = TaskHost.Connection("S3", "ZS-AWS-STORAGE", new AmazonStorageConnectionManager());
            host.Connections.Add(pg);
            host.Connections.Add(redshift);
            host.Connections.Add(s3);
            string[] listed = null;

            DialogResult result = host.Show(form =>
            {
                // The target options reuse the picker name cbxSourceConnection. The source picker
                // lists Pg and Redshift, while the target and stage pickers list one connection
                // each.
                listed = new[] { Pick(form, "sourceOptions", "cbxSourceConnection", "Pg"), Pick(form, "targetOptions", "cbxSourceConnection", "Redshift"),
                    Pick(form, "targetOptions", "cbxStageConnection", "S3") };
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "Pg,Redshift", "Redshift", "S3" }, listed);
            Assert.Equal(pg.ID, task.Args.SourceConnectionId);
            Assert.Equal(redshift.ID, task.Args.TargetConnectionId);
            Assert.Equal(s3.ID, task.Args.TargetStageConnectionId);
        }

        // Picks the connection in a picker of the named RedshiftDataSourceOptions; gives the names it lists.
        static string Pick(Form form, string options, string picker, string name)
        {
            var combo = (ComboBox)form.Controls.Find(options, true).Single().Controls.Find(picker, true).Single().Controls.Find("cboConnection", true).Single();
            var names = combo.Items.Cast<object>().Select(i => i.ToString()).ToList();
            // IndexOf gives -1 for a name that is not listed; that leaves nothing selected, and
            // the ID checks then fail.
            combo.SelectedIndex = names.IndexOf(name);
            return string.Join(",", names);
        }
    }
}
