/*
 * Task editor entry point for the design host. Initialize or InitializeDebug sets up the base with
 * the task host, then GetView or InitializeDebug builds a form whose single tab is a
 * FileOperationTaskPage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Common;
using Microsoft.SqlServer.Dts.Runtime;
using System.Drawing.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Properties;




namespace TelriTor.PowerPack.Task.FileOperationTask
{
    public class FileOperationTaskUI : TaskUIBase, IDtsTaskUI
    {
        
        public FileOperationTaskUI()
            : base()
        {
            
        }
        

        public ContainerControl GetView()
        {
            return GetFormView(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            // Connections and variables are passed as null here, while InitializeDebug supplies
            // them explicitly.
            InitializeInternal(taskHost, serviceProvider, null, null, Resources.CnmgSMSTask_TaskUI_Title, false);
        }

        /// <summary>
        /// Passed to InitForm as a callback, which leaves page creation to the base.
        /// </summary>
        List<IDTSPage> GetTabs()
        {
            
                return new List<IDTSPage>
                {
                   new FileOperationTaskPage(this),
                   
                };
            
        }

        Form GetFormView(bool isDebugger)
        {
            // Any loading indicator is hidden first. The form is then built 50 wider and 120
            // taller than the base defaults.
            BaseForm.HideLoading();
            return InitForm(this, GetTabs, Resources.FileOperationTaskUI_Title, Resources.FileOperationTaskUI_Description, Resources.FileOperationTaskUI_URL, Resources.FileOperationTaskUI_SearchTerms, isDebugger, DefaultWidth + 50, DefaultHeight + 120);
        }

        public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, Resources.CnmgSMSTask_TaskUI_Title, false);
            // Builds the same form as GetView, but with isDebugger set.
            return GetFormView(true);
        }

        public void New(IWin32Window parentWindow)
        {

        }

        public void Delete(IWin32Window parentWindow)
        {

        }
    }
}
