/*
 * Builds the SSIS design-time editor for the Redshift SQL task. Initialize hands the task host and
 * service provider to the base class with null connections and variables, and GetView then builds
 * a non-modal form holding one ExecuteSqlTaskPage. InitializeDebug also passes connections and
 * variables, then opens the same form as a dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
    public class AmazonRedshiftExecuteSqlTaskUI : TaskUIBase, IDtsTaskUI
    {
        public AmazonRedshiftExecuteSqlTaskUI()
        {
        }

        public ContainerControl GetView()
        {
            return Show(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            InitializeInternal(taskHost, serviceProvider, null, null, null, false);
        }
        private List<IDTSPage> CreateMainTabPages()
        {
            // Each page is given this editor instance; the list holds a single page.
            return new List<IDTSPage>()
            {
                new ExecuteSqlTaskPage(this),
            };
        }
        private Form Show(bool showAsDialog)
        {
            // The page factory is passed uncalled, so InitForm creates the pages itself; the size
            // is the base default widened by 100 and heightened by 35.
            return InitForm(this, CreateMainTabPages, null, null, null, null, showAsDialog, DefaultWidth + 100, DefaultHeight + 35);
        }

        public Form InitializeDebug(TaskHost host, Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, null, false);

            return Show(true);
        }

        public void New(IWin32Window parentWindow)
        {
         
        }

        public void Delete(IWin32Window parentWindow)
        {
         
        }
    }
}
