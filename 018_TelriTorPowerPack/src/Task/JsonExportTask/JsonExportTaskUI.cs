/*
 * Connects the SSIS designer to an editor window for the JSON export task. The designer calls
 * Initialize with the task host and services, then GetView, which builds the form. InitializeDebug
 * does both steps in one call, using the connections and variables it is given. The form holds one
 * ExportTaskPageBase page, supplied through BuildPages.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System.Data.SqlClient;
using Microsoft.DataTransformationServices.Design;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.JsonExportTask
{
    public class JsonExportTaskUI : TaskUIBase, IDtsTaskUI
    {
        public JsonExportTaskUI()
        {
        }

        public ContainerControl GetView()
        {
            return InitForm(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            InitializeInternal(taskHost, serviceProvider, null, null, "JsonExportTask", false);
        }

        #region Helpers

        List<IDTSPage> BuildPages()
        {
            // Passed to the base InitForm as a delegate, so the base decides when the page is
            // constructed; the page receives this UI object as its owner.
            return new List<IDTSPage> { new TelriTor.PowerPack.Task.ExportTaskPageBase(this) };
        }

        Form InitForm(bool isDebugMode)
        {
            BaseForm.ShowLoading();
            // Shows the loading indicator before the base builds the form. The window is 180 wider
            // and 160 taller than the base defaults.
            return InitForm(this, BuildPages, "JSON Export Task", "JsonExportTask.ico", "Exports data to JSON files.", "json-export-task", isDebugMode, DefaultWidth + 180, DefaultHeight + 160);
        }

        public Form InitializeDebug(Microsoft.SqlServer.Dts.Runtime.TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {

            this.InitializeInternal(host, serviceProvider, connections, variables, "JsonExportTask", false);
            return InitForm(true);
        }
        #endregion




        #region Base Methods

        public void New(IWin32Window parentWindow)
        {
        }

        public void Delete(IWin32Window parentWindow)
        {
        }
        #endregion


    }
}
