using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Microsoft.DataTransformationServices.Controls;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.RestApiTask;
using TelriTor.PowerPack.Task.SalesforceApiTask;
using TelriTor.Tests.PowerPack.Tasks;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    /// <summary>
    /// The Reporting Services, REST API and Salesforce API task editors: their pages show the
    /// task's settings in a property grid (TaskSettingsPage).
    /// </summary>
    [Collection("WinForms")]
    public class SettingsPageEditorTests
    {
        /// <summary>
        /// A setting changed in the grid is in the task's saved XML after OK; after Cancel the task
        /// is as it was.
        /// </summary>
        [Theory]
        [InlineData("TelriTor.PowerPack.Task.ReportingServicesTask.ReportingServicesTask", "ExportFilePath", "daily.csv", "weekly.csv", true)]
        [InlineData("TelriTor.PowerPack.Task.ReportingServicesTask.ReportingServicesTask", "ExportFilePath", "daily.csv", "weekly.csv", false)]
        [InlineData("TelriTor.PowerPack.Task.RestApiTask.RestApiTask", "RequestUrl", "http://127.0.0.1/a", "http://127.0.0.1/b", true)]
        public void Editor_ShowsTheLoadedSetting_AndOnlyOkSavesAChangedOne(string taskClass, string property, string loaded, string changed, bool ok)
        {
            // The Reporting Services task exports to a file (a setting left out loads as its default).
            var task = TaskHarness.Load(taskClass, TaskHarness.TaskXml(taskClass.Substring(taskClass.LastIndexOf('.') + 1), property, loaded, "ExportAsFile", "True"));
            string before = Saved(task).OuterXml;
            object shown = null;

            DialogResult result = new EditorHost(task).Show(form =>
            {
                object settings = DialogDriver.Find<PropertyGrid>(form, "gridSettings").SelectedObject;
                var descriptor = TypeDescriptor.GetProperties(settings)[property];
                shown = descriptor.GetValue(settings);
                descriptor.SetValue(settings, changed);
                EditorHost.Ok(form, ok);
            });

            Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, result);
            Assert.Equal(loaded, shown);
            if (ok)
                Assert.Equal(changed, Saved(task).GetAttribute(property));
            else
                Assert.Equal(before, Saved(task).OuterXml);
        }

        /// <summary>
        /// The Salesforce API Task editor lists the package's Salesforce connections (ZS-SALESFORCE,
        /// the kind the task names SalesforceConnection); the one chosen is saved.
        /// </summary>
        [Fact]
        public void SalesforceEditor_SavesTheConnectionChosen()
        {
            var task = TaskHarness.Load(typeof(SalesforceApiTask).FullName, TaskHarness.TaskXml("SalesforceApiTask", "RequestMethod", "GET"));
            var host = new EditorHost(task);
            var salesforce = new ConnectionManager("ZS-SALESFORCE") { Name = "Salesforce" };
            host.Connections.Add(new ConnectionManager("ZS-HTTP") { Name = "Http" });
            host.Connections.Add(salesforce);
            int listed = 0;

            DialogResult result = host.Show(form =>
            {
                var picker = DialogDriver.Find<ComboBox>(form, "cboConnection");
                listed = picker.Items.Count;
                picker.SelectedIndex = picker.FindStringExact("Salesforce");
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(1, listed);
            Assert.Equal(salesforce.ID, Saved(task).GetAttribute("RequestUrlConnection"));
        }

        /// <summary>
        /// The REST page refuses what the task's Validate needs: the connection a Salesforce request
        /// takes its URL from, the variable a response saved to a variable goes to.
        /// </summary>
        [Theory]
        [InlineData(typeof(SalesforceApiTask), false, "(RequestUrlConnection)")]
        [InlineData(typeof(RestApiTask), true, "(ResponseDataVariable)")]
        public void RestApiPage_RefusesWhatItsModeNeeds(System.Type taskType, bool saveResponse, string named)
        {
            var task = (RestApiTaskBase)System.Activator.CreateInstance(taskType);
            task.SaveResponse = saveResponse;
            bool valid = true;
            string error = null;

            new EditorHost(task).Show(form =>
            {
                valid = EditorHost.Page<RestApiTaskPage>(form).ValidateUI();
                error = EditorHost.Page<DtsDialogErrorControl>(form).ErrorText;
                EditorHost.Ok(form, false);
            });

            Assert.False(valid);
            Assert.Contains(named, error);
        }

        static XmlElement Saved(DtsBaseTask task)
        {
            var doc = new XmlDocument();
            task.SaveToXML(doc, null);
            return doc.DocumentElement;
        }
    }
}
