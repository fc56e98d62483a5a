using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.UI.Dialogs;
using TelriTor.IO.Ftp;
using TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask;
using TelriTor.PowerPack.Task.CompressionTask;
using TelriTor.PowerPack.Task.DownloadFileTask;
using TelriTor.PowerPack.Task.FileOperationTask;
using TelriTor.PowerPack.Task.LoggingTask;
using TelriTor.PowerPack.Task.SecureFtpTask;
using TelriTor.PowerPack.Task.TimerTask;
using TelriTor.PowerPack.Task.ValidationTask;
using TelriTor.PowerPack.Task.XmlParserTask;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    [Collection("WinForms")]
    public class TaskEditorTests
    {
        /// <summary>
        /// The editor shows the task's setting in its control; a value changed there is in the task
        /// after OK.
        /// </summary>
        [Theory]
        [InlineData(typeof(TimerTask), "TimerSeconds", 5, "numSeconds", 7, "7")]
        [InlineData(typeof(LoggingTask), "DateTimeFormat", "yyyy", "txtDateFormat", "HH:mm", "HH:mm")]
        [InlineData(typeof(ValidationTask), "CustomMessage", "Missing", "txtCustomMsg", "No file", "No file")]
        [InlineData(typeof(DownloadFileTask), "OverwriteTarget", false, "cbCreateNewFile", true, "True")]
        [InlineData(typeof(CompressionTask), "ParallelThreads", 2, "numericUpDown_threadCount", 4, "4", "SourcePathValue=/tmp/in;TargetPathValue=/tmp/out.zip")]
        [InlineData(typeof(SecureFtpTask), "ContinueOnError", false, "chkContinueOnFailure", true, "True")]
        [InlineData(typeof(FileOperationTask), "ContinueOnError", false, "chkOnError", true, "True")]
        [InlineData(typeof(AmazonRedshiftExecuteSqlTask), "Timeout", 30, "numericTimeout", 60, "60", "Connection=Redshift;SqlStatementSource=select 1")]
        [InlineData(typeof(XmlParserTask), "TargetSettings", null, "txtPath", "/Orders/Order", "<Path>/Orders/Order</Path>")]
        [InlineData(typeof(TelriTor.PowerPack.Task.RegXParserTask.RegXParserTask), "TargetSettings", null, "txtPath", "order=", "<Path>order=</Path>")]
        public void Editor_ShowsTheTasksSetting_AndOkSavesAChangedOne(Type taskType, string property, object initial, string control, object value, string saved, string required = "")
        {
            var task = Activator.CreateInstance(taskType);
            foreach (string pair in required.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                taskType.GetProperty(pair.Split('=')[0]).SetValue(task, pair.Split('=')[1]);
            if (initial != null)
                taskType.GetProperty(property).SetValue(task, initial);
            object shown = null;

            var editor = new EditorHost((Microsoft.SqlServer.Dts.Runtime.Task)task);
            editor.Connections.Add(new ConnectionManager("ZS-AWS-REDSHIFT") { Name = "Redshift" });
            DialogResult result = editor.Show(form =>
            {
                shown = EditorHost.Set(form, control, value);
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            if (initial != null)
                Assert.Equal(Convert.ToString(initial), Convert.ToString(shown));
            Assert.Contains(saved, Convert.ToString(taskType.GetProperty(property).GetValue(task)));
        }
    
        /// <summary>
        /// The Secure FTP Task editor on a transfer shows both sides: the local one labelled and
        /// browsed as a local path, the remote one through the FTP connection (sshd as .ci/run
        /// starts it).
        /// </summary>
        [Theory]
        [InlineData(FtpStorageAction.UploadFile, "Local Path: local", "Remote Path: remote")]
        [InlineData(FtpStorageAction.DownloadFile, "Remote Path: remote", "Local Path: local")]
        public void SecureFtpEditor_ShowsTheLocalAndTheRemoteSideOfATransfer(FtpStorageAction action, string source, string target)
        {
            var task = new SecureFtpTask { StorageAction = action, SourceStorageConnection = "Ftp", TargetStorageConnection = "Ftp" };
            var host = new EditorHost(task);
            host.Connections.Add(TelriTor.Tests.PowerPack.Cloud.CloudTaskHarness.Connection("Ftp", new SecureFtpConnectionManager(),
                "Server=127.0.0.1;Port=2222;User=telritorsftp;Password=TelriTor-Sftp1"));
            bool targetShown = false;
            var shown = new List<string>();

            host.Show(form =>
            {
                targetShown = DialogDriver.Find<GroupBox>(form, "grpTarget").Visible;
                foreach (string name in new[] { "pathSelectionSource", "pathSelectionTarget" })
                {
                    var side = DialogDriver.Find<PathSelection>(form, name);
                    DialogDriver.Run(() => { side.PathTextBoxControl.BrowseButton.PerformClick(); return 0; }, dlg =>
                    {
                        shown.Add(side.PathAccessModeLable + ": " + (dlg is BrowseCloudStorageForm ? "remote" : "local"));
                        DialogDriver.Cancel(dlg);
                    });
                }
                EditorHost.Ok(form, false);
            });

            Assert.True(targetShown);
            Assert.Equal(new[] { source, target }, shown);
        }

        /// <summary>
        /// The Secure FTP Task editor on a new upload: the remote side's picker offers the package's
        /// connections in sight (picker and label inside the control); the one chosen is the task's
        /// target connection after OK, and it validates.
        /// </summary>
        [Fact]
        public void SecureFtpEditor_SavesTheConnectionChosenOnTheRemoteSide()
        {
            var task = new SecureFtpTask { StorageAction = FtpStorageAction.UploadFile,
                SourcePathValue = System.IO.Path.Combine(TelriTor.Tests.PowerPack.Cloud.CloudTaskHarness.LocalFolder("a.txt"), "*.txt"), TargetPathValue = "/home/telritorsftp/" };
            var host = new EditorHost(task);
            var sftp = new ConnectionManager("ZS-SFTP") { Name = "Sftp", InnerObject = new SecureFtpConnectionManager(),
                ConnectionString = "Server=127.0.0.1;Port=2222;User=telritorsftp;Password=TelriTor-Sftp1" };
            host.Connections.Add(sftp);

            DialogResult result = host.Show(form =>
            {
                var target = DialogDriver.Find<PathSelection>(form, "pathSelectionTarget");
                var picker = DialogDriver.Find<ComboBox>(target, "cmbMainConnection");
                var label = DialogDriver.Find<Label>(target, "lblMainConnection");
                Assert.True(picker.Visible && target.ClientRectangle.Contains(picker.Bounds) && target.ClientRectangle.Contains(label.Bounds));
                Assert.True(label.Height >= TextRenderer.MeasureText(label.Text, label.Font).Height);
                picker.SelectedIndex = picker.FindStringExact("Sftp");
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(sftp.ID, task.TargetStorageConnection);
            var events = new TelriTor.Tests.PowerPack.Cloud.Events();
            Assert.Equal(DTSExecResult.Success, task.Validate(host.Connections, new VariableDispenser(new Variables()), events, null));
        }

        /// <summary>
        /// The NoSQL Execute SQL Task editors: the connection picked among the connections of the
        /// task's type and the statement typed are in the task after OK.
        /// </summary>
        [Theory]
        [InlineData(typeof(TelriTor.PowerPack.Task.MongoDbExecuteSqlTask.MongoDbExecuteSqlTask), "ZS-MONGODB")]
        [InlineData(typeof(TelriTor.PowerPack.Task.AmazonDynamoDbExecuteSqlTask.AmazonDynamoDbExecuteSqlTask), "ZS-AWS-STORAGE")]
        public void NoSqlExecuteSqlTaskEditor_OkSavesTheStatement(Type taskType, string connectionType)
        {
            var task = (Microsoft.SqlServer.Dts.Runtime.Task)Activator.CreateInstance(taskType);
            taskType.GetProperty("SqlStatementSource").SetValue(task, "{ command: 'count' }");
            var host = new EditorHost(task);
            host.Connections.Add(new Microsoft.SqlServer.Dts.Runtime.ConnectionManager(connectionType) { Name = "Store" });

            DialogResult result = host.Show(form =>
            {
                var picker = TelriTor.Tests.UI.DialogDriver.Find<ComboBox>(form, "cboConnection");
                picker.SelectedIndex = picker.FindStringExact("Store");
                Assert.Equal("{ command: 'count' }", EditorHost.Set(form, "txtSql", "{ command: 'find' }"));
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("{ command: 'find' }", taskType.GetProperty("SqlStatementSource").GetValue(task));
        }

        /// <summary>
        /// The editors' expression builder: the expression edited there and confirmed with OK
        /// comes back to the caller with its value.
        /// </summary>
        [Fact]
        public void ExpressionEdit_OkGivesBackTheEditedExpressionAndItsValue()
        {
            var host = new TaskHost();
            object[] args = { host, "\"old\"", null };
            EditorHost.Run(() => typeof(TelriTor.PowerPack.Common.UIBase).GetMethod("ShowExpressionEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, args), dlg =>
            {
                DialogDriver.Find<TextBox>(dlg, "txtExpression").Text = "\"new\"";
                dlg.DialogResult = DialogResult.OK;
            });

            Assert.Equal("\"new\"", args[1]);
            Assert.Equal("new", args[2]);
        }
    }
}
