/*
 * Supplies the SSIS designer editor for the Salesforce request task as a single-page form.
 * Initialize or InitializeDebug first passes the host, services, task name and, for debug only,
 * connections and variables to the shared TaskUIBase setup. GetView or InitializeDebug then builds
 * the form through InitForm, which receives getPages as a delegate.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Windows.Forms;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Task.RestApiTask;
using TelriTor.PowerPack.Controls;
using System.Collections.Generic;

namespace TelriTor.PowerPack.Task.SalesforceApiTask
{
    public class SalesforceApiTaskUI : TaskUIBase, IDtsTaskUI
    {
        #region IDtsTaskUI members
        public SalesforceApiTaskUI()
        {
        }

        public ContainerControl GetView()
        {
            return getTaskUI(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            // Connections and variables are passed as null here; only InitializeDebug supplies
            // them.
            InitializeInternal(taskHost, serviceProvider, null, null, SalesforceApiTaskInfo.TskName);
        }
        #endregion

        List<IDTSPage> getPages()
        {
            // The Salesforce editor reuses the generic REST API page, bound to this UI object, as
            // its only page.
            return new List<IDTSPage>
            {
                new RestApiTaskPage(this)
            };
        }

        Form getTaskUI(bool isRunAsDebug)
        {
            // The form is 150 wider and 140 taller than the base defaults; in debug mode the same
            // form is returned to the test caller.
            return InitForm(this, getPages, SalesforceApiTaskInfo.TskName, "Salesforce Request", "1.0", SalesforceApiTaskInfo.TskIcon, isRunAsDebug, DefaultWidth + 150, DefaultHeight + 140);
        }
        /// <summary>
        /// This method is used for running task via unit test
        /// </summary>
        /// <param name="host">TaskHost</param>
        /// <param name="meta">MetaData</param>
        /// <param name="serviceProvider">ServiceProvider</param>
        /// <param name="connections">Available Connections (which are used in SOLUTION)</param>
        public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            // Same setup as Initialize, but with the caller's connections and variables, followed
            // by building the form with the debug flag set.
            InitializeInternal(host, serviceProvider, connections, variables, SalesforceApiTaskInfo.TskName);
            return getTaskUI(true);
        }

        #region IDtsTaskUIView

        /// <summary>
        /// New and Delete are empty, so these designer events do nothing.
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
