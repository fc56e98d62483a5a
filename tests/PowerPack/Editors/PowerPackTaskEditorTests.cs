using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Parser;
using TelriTor.Common.Xml;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager;
using TelriTor.PowerPack.Task.AmazonRedshiftClusterTask;
using TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask;
using TelriTor.PowerPack.Task.RegXParserTask;
using TelriTor.Stubs.Servers;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    /// <summary>
    /// Tests in the "WinForms" collection never run in parallel with each other, so only one editor
    /// dialog is open at a time.
    /// </summary>
    [Collection("WinForms")]
    public class PowerPackTaskEditorTests
    {
        [Fact]
        public void PostgreSqlExecuteSqlEditor_ShowsTheTimeout_AndOkSavesAChangedOne()
        {
            var task = new PostgreSqlExecuteSqlTask { SqlStatementSource = "select 1", Timeout = 30 };
            var host = new EditorHost(task);
            // The connection must be in the host before the dialog opens, because the editor can
            // only show connections the host lists.
            host.Connections.Add(new ConnectionManager("ZS-POSTGRESQL") { Name = "Postgres", InnerObject = new PostgreSqlConnectionManager(), ConnectionString = "Host=127.0.0.1;Port=5432" });
            task.Connection = "Postgres";
            object shown = null;

            DialogResult result = host.Show(form =>
            {
                // Set gives the control's value from before the change, so "shown" is what the
                // editor loaded from the task.
                shown = EditorHost.Set(form, "numericTimeout", 45);
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            // The timeout control holds a decimal, so the loaded 30 reads back as 30m while
            // Timeout itself stays an int.
            Assert.Equal(30m, shown);
            Assert.Equal(45, task.Timeout);
        }

        [Fact]
        public void RegXParserEditor_ShowsThePath_AndOkSavesAChangedOne()
        {
            var setting = new RegXParserSetting { Path = "order=" };
            setting.Mappings.Add(new RegXParserMapping { Path = @"\d+", Target = "MESSAGE" });
            // TargetSettings holds the setting as serialized XML; the saved path is checked by
            // deserializing it the same way.
            var task = new RegXParserTask { TargetSettings = XmlHelper.Serialize(setting) };
            object shown = null;

            DialogResult result = new EditorHost(task).Show(form =>
            {
                shown = EditorHost.Set(form, "txtPath", "total=");
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("order=", shown);
            var saved = XmlHelper.DeserializeFromString<RegXParserSetting>(task.TargetSettings);
            Assert.Equal("total=", saved.Path);
        }
   
        [Fact]
        public void RedshiftClusterEditor_ListsTheServicesZones_AndOkSavesAChangedCluster()
        {
            // The connection's ServiceUrl points at this local server, so the zone list comes from
            // it; disposing the server stops it.
            using (var server = new RedshiftManagementServer())
            {
                server.Start();
                var task = new AmazonRedshiftClusterTask { Action = RedshiftClusterAction.CreateCluster, ClusterIdentifier = "sales", MasterPassword = "Secret-Pass1" };
                var host = new EditorHost(task);
                host.Connections.Add(new ConnectionManager("ZS-AWS-STORAGE") { Name = "Aws", InnerObject = new AmazonStorageConnectionManager(),
                    ConnectionString = "AccessKey=AK;SecretKey=SK;Region=local-1;ServiceType=Redshift;ServiceUrl=" + server.HttpBaseUrl });
                task.Connection = "Aws";
                object shown = null, zones = null;

                DialogResult result = host.Show(form =>
                {
                    // The zones are read before anything changes, so this is the list as the
                    // editor first showed it.
                    zones = string.Join(",", ((ComboBox)form.Controls.Find("cbAvailabilityZone", true)[0]).Items.Cast<object>());
                    shown = EditorHost.Set(form, "txtClusterIdentifier", "sales2");
                    EditorHost.Ok(form);
                });

                Assert.Equal(DialogResult.OK, result);
                // "[Default]" leads the list, followed by the two zones the server gives for
                // region local-1.
                Assert.Equal("[Default],local-1a,local-1b", zones);
                Assert.Equal("sales", shown);
                Assert.Equal("sales2", task.ClusterIdentifier);
            }
        }
    }
}
