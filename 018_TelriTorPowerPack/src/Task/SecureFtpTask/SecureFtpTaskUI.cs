/*
 * Supplies the SSIS designer editor for the secure FTP task as a single-page form built on
 * TaskUIBase. Initialize or InitializeDebug first runs the shared setup under the display name
 * from Consts, with connections and variables only in the debug path. getTaskUI then shows a
 * loading indicator and builds the form from getPages. It also implements IUITesting, so tests can
 * open the editor through InitializeDebug.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Windows.Forms;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using System.Collections.Generic;

namespace TelriTor.PowerPack.Task.SecureFtpTask
{
    public class SecureFtpTaskUI : TaskUIBase, IDtsTaskUI, IUITesting
    {
        #region IDtsTaskUI members
        public SecureFtpTaskUI()
        {
        }

        
        public ContainerControl GetView()
        {
            return getTaskUI(false);
        }
    

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            // Designer path: null connections and variables, with the display name taken from
            // Consts rather than a task info class.
            InitializeInternal(taskHost, serviceProvider, null, null, Consts.DISPLAY_NAME_BASE);
        }
        #endregion

        List<IDTSPage> getPages()
        {
            // The single page is SecureFtpTaskPage, bound to this UI object.
            return new List<IDTSPage>
            {
                new SecureFtpTaskPage(this)
            };
        }

        Form getTaskUI(bool isRunAsDebug)
        {
            // The loading indicator is shown before InitForm so it is visible while the form and
            // its page are being built.
            BaseForm.ShowLoading();
            // The form is 150 wider and 150 taller than the base defaults, and its icon comes from
            // Consts.ICO_FILE.
            return InitForm(this, getPages, Consts.DISPLAY_NAME_BASE, "Ftp Client", "1.0", Consts.ICO_FILE, isRunAsDebug, DefaultWidth + 150, DefaultHeight + 150);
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
            // Same setup as Initialize, but with the caller's connections and variables.
            InitializeInternal(host, serviceProvider, connections, variables, Consts.DISPLAY_NAME_BASE);
            return getTaskUI(true);
        }

        #region IDtsTaskUIView

        public void New(IWin32Window parentWindow)
        {

        }

        public void Delete(IWin32Window parentWindow)
        {

        }
        #endregion

    }
}
