/*
 * Hosts the editor dialog for the XML export task. Initialize or InitializeDebug first prepares
 * the base with a looked-up key. GetView or InitializeDebug then builds the form through InitForm,
 * whose only page is an ExportTaskPageBase.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.Common.UI.Controls;
using TelriTor.IO;
using TelriTor.Ssrs;

#endregion

namespace TelriTor.PowerPack.Task.XmlExportTask
{
    public class XmlExportTaskUI : TaskUIBase, IDtsTaskUI
    {
        #region Constructors

        public XmlExportTaskUI()
        {
        }

        #endregion

        #region Public Methods

        public ContainerControl GetView()
        {
            return CreateForm(false);
        }

        public void Initialize(TaskHost taskHost, System.IServiceProvider serviceProvider)
        {
            // Connections and variables are passed as null here. InitializeDebug supplies its own.
            InitializeInternal(taskHost, serviceProvider, null, null, A.a.go(43513));
        }

        private List<IDTSPage> GetPages()
        {
            return new List<IDTSPage>
            {
                new ExportTaskPageBase(this)
            };
        }


        private Form CreateForm(bool isDebugMode)
        {
            // The loading indicator is shown before InitForm builds the pages.
            TelriTor.PowerPack.Common.BaseForm.ShowLoading();
            // The form is 180 pixels wider and 160 pixels taller than the default.
            return InitForm(this, GetPages, A.a.go(43540), A.a.go(43571), A.a.go(43674), A.a.go(44086), isDebugMode, DefaultWidth+180, DefaultHeight+160);
        }

        public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, System.IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, A.a.go(43513));
            return this.CreateForm(true);
        }

        /// <summary>
        /// New and Delete are empty, so creating or deleting the task needs no editor work.
        /// </summary>
        public void New(IWin32Window parentWindow)
        {
        }

        public void Delete(IWin32Window parentWindow)
        {
        }

        #endregion
    }
}
