/*
 * Builds the SSIS design-time editor for the storage task, with main, advanced and metadata pages,
 * each given this editor instance. Initialize stores the host and service provider through the
 * base class with null connections and variables, and GetView builds a non-modal form.
 * InitializeDebug passes connections and variables too and opens the form as a dialog. Both paths
 * show a loading indicator before the form is built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    public class AmazonStorageTaskUI : TaskUIBase, IDtsTaskUI, IUITesting
    {
        public AmazonStorageTaskUI()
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
            return new List<IDTSPage>()
            {
                new AmazonStorageTaskPage(this),
                new AmazonStorageTaskAdvancedPage(this),
                new CloudStorageTaskMetadataPage(this),
            };
        }
        private Form Show(bool showAsDialog)
        {
            // Runs before InitForm, so the indicator is up while the form and its three pages are
            // created; title and text are empty.
            BaseForm.ShowLoading("", "", null);

            // Size is the base default plus 50 in width and 150 in height.
            return InitForm(this, CreateMainTabPages, null, null, null, null, showAsDialog, DefaultWidth + 50, DefaultHeight + 150);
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
