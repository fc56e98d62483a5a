using System;
using System.Windows.Forms;
using Microsoft.DataTransformationServices.Controls;
using TelriTor.Common;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.CsvExportTask;
using TelriTor.PowerPack.Task.ExcelExportTask;
using TelriTor.PowerPack.Task.JsonExportTask;
using TelriTor.PowerPack.Task.XmlExportTask;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    [Collection("WinForms")]
    public class ExportTaskEditorTests
    {
        [Theory]
        [InlineData(typeof(CsvExportTask), "DelimiterForColumn", "|")]
        [InlineData(typeof(JsonExportTask), "JsonSupportMultiContent", true)]
        [InlineData(typeof(XmlExportTask), "RootElementName", "Orders")]
        [InlineData(typeof(ExcelExportTask), "ExcelSheetName", "Orders")]
        public void Editor_ShowsTheTasksSettings_AndOkSavesAChangedOneIntoTheTask(Type taskType, string property, object value)
        {
            var task = (ExportTaskBase)Activator.CreateInstance(taskType);
            // Source and Target are set before the editor opens, so the values the page loads can
            // be checked.
            task.Connection = "Pg";
            task.Source = "select * from orders";
            task.Target = "orders.out";
            object shownSource = null, shownTarget = null;

            DialogResult result = new EditorHost(task).Show(form =>
            {
                var settings = EditorHost.Page<ExportTaskPageBase>(form).Settings;
                shownSource = settings.Source;
                shownTarget = settings.Target;
                // Set by reflection, because each task's setting has its own type, such as a bool
                // for JSON.
                settings.GetType().GetProperty(property).SetValue(settings, value, null);
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("select * from orders", shownSource);
            Assert.Equal("orders.out", shownTarget);
            // Read from the task under the same property name as on the page's settings.
            Assert.Equal(value, taskType.GetProperty(property).GetValue(task, null));
            // The untouched Source survives OK.
            Assert.Equal("select * from orders", task.Source);
        }

        /// <summary>
        /// A direct target with an empty source must fail on Source. A variable target with no
        /// variable chosen must fail on TargetVariable.
        /// </summary>
        [Theory]
        [InlineData(ValueAccessMode.Direct, "", "Source")]
        [InlineData(ValueAccessMode.Variable, "select 1", "TargetVariable")]
        public void Page_RefusesAMissingSourceOrTarget(ValueAccessMode targetMode, string source, string named)
        {
            var task = new CsvExportTask { Connection = "Pg", Source = source, Target = "orders.csv", TargetAccessMode = targetMode };
            bool valid = true;
            string error = null;

            new EditorHost(task).Show(form =>
            {
                valid = EditorHost.Page<ExportTaskPageBase>(form).ValidateUI();
                error = EditorHost.Page<DtsDialogErrorControl>(form).ErrorText;
                // Only validation is under test, so the dialog is cancelled straight away.
                DialogDriver.Find<Button>(form, "btnCancel").PerformClick();
            });

            Assert.False(valid);
            // The error names the field right after an opening parenthesis.
            Assert.Contains("(" + named, error);
        }
    }
}
