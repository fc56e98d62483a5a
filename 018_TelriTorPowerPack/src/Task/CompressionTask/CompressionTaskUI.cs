#region Using Directives

using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

#endregion

namespace TelriTor.PowerPack.Task.CompressionTask
{
    // Handles SSIS design-time and Debug UI for this task.
    public class CompressionTaskUI : TaskUIBase, IDtsTaskUI
    {
        #region Function(s)
        public CompressionTaskUI():base()
        {

        }

        // IDtsTaskUI interface implementation for use by Control Flow Designer.
        public ContainerControl GetView()
        {
            return InitForm(false);
        }

        // IDtsTaskUI interface implementation for use by Control Flow Designer.
        public void Initialize(TaskHost taskHost, System.IServiceProvider serviceProvider)
        {
            InitializeInternal(taskHost, serviceProvider);
        }
        /// <summary>
        /// Builds a new list with a new page on every read, so each call yields fresh page
        /// instances bound to this UI object.
        /// </summary>
        private List<IDTSPage> DtsPages
        {
            get
            {
                return new List<IDTSPage>( new []{ new CompressionTaskPage(this) });
            }
        }

        /// <summary>
        /// The same form builder serves the designer view and the debug form; isFromDebug is the
        /// only difference and is passed through.
        /// </summary>
        private Form InitForm(bool isFromDebug)
        {
            //We must show loading before any work
            BaseForm.ShowLoading();

            // The dialog is 100 wider and 120 taller than the base default sizes so the
            // compression page fits.
            return InitForm(this, () => DtsPages, "PowerPack - Compression Task", "Allows you to zip or unzip File(s)", null, null, isFromDebug, DefaultWidth + 100, DefaultHeight + 120);
        }

        // Method you need to call to get debug form
        public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            // Unlike Initialize, this passes connections and variables too, so the debug form gets
            // them without a designer host.
            this.InitializeInternal(host, serviceProvider, connections, variables);
            return InitForm(true);
        }

        /// <summary>
        /// New and Delete have empty bodies, so adding or removing the task triggers no UI work.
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
