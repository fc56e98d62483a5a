/*
 * Gives the SSRS task its editor window. Initialize or InitializeDebug passes the host and
 * services to the base. GetView or InitializeDebug then builds the form through InitForm from a
 * factory that yields one ReportingServicesTaskPage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
    /// <summary>
    /// Provides an SSIS task with a graphical user interface (GUI).
    /// </summary>
    [CLSCompliant(false)]
    public class ReportingServicesTaskUI : TaskUIBase, IDtsTaskUI
    {
        public ReportingServicesTaskUI()
            : base()
        { }

        public System.Windows.Forms.ContainerControl GetView()
        {
            return Edit(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            // Connections and variables are null outside InitializeDebug.
            InitializeInternal(taskHost, serviceProvider, null, null, "SSRS", false);
        }

        List<IDTSPage> Edit()
        {
            List<IDTSPage> pages = new List<IDTSPage> { new ReportingServicesTaskPage(this) };
            return pages;
        }

        /// <summary>
        /// The window is 200 wider and 150 taller than the base defaults.
        /// </summary>
        Form Edit(bool isDebug)
        {
            return InitForm(this, () => Edit(), ".", "SSRS", "ReportingServicesTaskUI", "reporting-services-icon.png", isDebug, DefaultWidth + 200, DefaultHeight + 150);
        }

        /// <summary>
        /// Supplies connections and variables, then builds the form in debug mode.
        /// </summary>
        public System.Windows.Forms.Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, "SSRS", false);
            return Edit(true);
        }

        /// <summary>
        /// New and Delete are empty, so adding or removing the task triggers no UI work.
        /// </summary>
        public void New(System.Windows.Forms.IWin32Window parentWindow)
        {
        }

        public void Delete(System.Windows.Forms.IWin32Window parentWindow)
        {
        }

    }
}
