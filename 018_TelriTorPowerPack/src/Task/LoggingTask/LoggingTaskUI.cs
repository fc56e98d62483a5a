/*
 * Opens the designer editor for the logging task, a window holding one LoggingTaskPage. Initialize
 * or InitializeDebug first sets up the base with the task host and services. GetView or
 * InitializeDebug then builds the form at the base default size through InitForm, which takes
 * BuildPages as the page factory.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.DataTransformationServices.Design;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using Task = Microsoft.SqlServer.Dts.Runtime.Task;
using Variables = Microsoft.SqlServer.Dts.Runtime.Variables;

namespace TelriTor.PowerPack.Task.LoggingTask
{
    public class LoggingTaskUI : TaskUIBase, IDtsTaskUI
    {

        public LoggingTaskUI()
         {

         }

        public ContainerControl GetView()
        {
            return InitForm(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            InitializeInternal(taskHost, serviceProvider, null, null, "LoggingTask", true);
        }

        #region Helpers

        List<IDTSPage> BuildPages()
        {
            return new List<IDTSPage> { new LoggingTaskPage(this) };
        }

        Form InitForm(bool isDebugMode)
        {
            return InitForm(this, BuildPages, "Logging Task", "LoggingTask.ico", "Writes custom messages to the package log.", "logging-task", isDebugMode, DefaultWidth, DefaultHeight);
        }

        public Form InitializeDebug(Microsoft.SqlServer.Dts.Runtime.TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {

            // Passes false as the last argument, where Initialize passes true.
            InitializeInternal(host, serviceProvider, connections, variables, "LoggingTask", false);
            return InitForm(true);
        }
        #endregion



        public void New(IWin32Window parentWindow)
        {
        }

        public void Delete(IWin32Window parentWindow)
        {
        }
    }


}
