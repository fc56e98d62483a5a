/*
 * Builds the SSIS design-time editor for a download task. The host calls Initialize with the task
 * host and services, then GetView to get the form. Init passes InitPages to InitForm as a
 * callback, together with URL prompt strings and a size slightly larger than the defaults.
 * InitializeDebug takes explicit connections and variables and builds the form in debug mode. No
 * loading indicator is shown, and New and Delete do nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.DownloadFileTask
{
    public class DownloadFileTaskUI : TaskUIBase, IDtsTaskUI
    {
        public DownloadFileTaskUI() : base()
        {
        }

        public ContainerControl GetView()
        {
            return Init(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {

            InitializeInternal(taskHost,serviceProvider);
        }

        /// <summary>
        /// Supplies the single DownloadFileTaskPage, constructed with this UI object as its owner.
        /// </summary>
        List<IDTSPage> InitPages()
        {
            return new List<IDTSPage>()
            {
                new DownloadFileTaskPage (this)
            };
        }

        Form Init(bool debug)
        {
            // The URL prompt and its tooltip come first and third. The form is 50 wider and 80
            // taller than the base defaults.
            return InitForm(this, InitPages,
                SR_PleaseSupplyUrl.GetString(),
                SR_PleaseSupplyRequiredOptions.GetString(), 
                SR_PleaseSupplyUrlTt.GetString(), 
                SR_PleaseSupplyRequiredOptionsTt.GetString(),
                debug,
                DefaultWidth+50, DefaultHeight+80);
        }

        /// <summary>
        /// The meta argument is ignored. Connections and variables are passed straight to
        /// InitializeInternal.
        /// </summary>
        public Form InitializeDebug(TaskHost host, Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider,connections,variables);
            return Init(true);
        }

        public void New(IWin32Window parentWindow)
        {
            
        }

        public void Delete(IWin32Window parentWindow)
        {
        }
    }
}
