/*
 * Builds the designer editor form for a task by calling base-class helpers. Initialize or
 * InitializeDebug first hands the task host and service provider to InitializeInternal. GetView
 * and InitializeDebug then build the form through InitializeOld, which shows a loading message
 * before InitForm creates it 50 wider and 150 taller than the defaults.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TaskEditing;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    public class AzureStorageTaskUI : TaskUIBase, IDtsTaskUI
    {
        public AzureStorageTaskUI()
        {
        }

        public ContainerControl GetView()
        {
            return InitializeOld(false);
        }

        public void Initialize(TaskHost taskHost, System.IServiceProvider serviceProvider)
        {
            InitializeInternal(taskHost, serviceProvider, null, null, ResourceStrings.gs(122683), false);
        }

        /// <summary>
        /// Passed to InitForm as a delegate rather than called here, so InitForm decides when the
        /// three pages are created; each page receives this UI object.
        /// </summary>
        private List<IDTSPage> initPages()
        {
            List<IDTSPage> pages = new List<IDTSPage>();
            pages.Add(new AzureStorageTaskPage(this));
            pages.Add(new AzureStorageTaskAdvancedPage(this));
            pages.Add(new CloudStorageTaskMetadataPage(this));
            return pages;
        }

        private Form InitializeOld(bool isDebug)
        {
            TelriTor.PowerPack.Common.BaseForm.ShowLoading(ResourceStrings.gs(122716), "", null);
            return InitForm(this, initPages, ResourceStrings.gs(122789), ResourceStrings.gs(122836), ResourceStrings.gs(122945), ResourceStrings.gs(123177), isDebug, DefaultWidth + 50, DefaultHeight + 150);
        }

        /// <summary>
        /// Unlike Initialize, passes the caller's connections and variables instead of null, and
        /// builds the form with the debug flag set.
        /// </summary>
        public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, System.IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, ResourceStrings.gs(122683), false);
            return InitializeOld(true);
        }

        public void New(IWin32Window parentWindow)
        {
        }

        public void Delete(IWin32Window parentWindow)
        {
            //nothing to do
        }
    }
}
