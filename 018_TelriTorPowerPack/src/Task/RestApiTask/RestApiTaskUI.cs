/*
 * Supplies the SSIS design-time editor for the REST API task. Initialize hands the task host and
 * services to InitializeInternal, and GetView then builds the form through InitForm, which
 * receives GetPages as a callback yielding one RestApiTaskPage bound to this object.
 * InitializeDebug combines both steps and also passes connections and variables.
 */
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.RestApiTask
{
    public class RestApiTaskUI : TaskUIBase, IDtsTaskUI
    {
        // The editor's name and header (title, icon, description, help link): the task's Consts.
        const string TASK_CMD_INFO_NAME = Consts.CLASSNAME;
        const string PRODUCT_PAGE_HEADER_TITLE = Consts.DISPLAY_NAME_BASE;
        const string PRODUCT_PAGE_HEADER_IMG = Consts.ICO_FILE;
        const string TASK_PAGE_HEADER_IMG = Consts.DESCRIPTION;
        const string TASK_PAGE_WHITE_IMG = Consts.HELP_URL;

        public RestApiTaskUI()
        {
        }

        public ContainerControl GetView()
        {
            return ShowForm(false);
        }

        public void Initialize(TaskHost taskHost, System.IServiceProvider serviceProvider)
        {
            // Connections and variables are null here, unlike in InitializeDebug.
            InitializeInternal(taskHost, serviceProvider, null, null, TASK_CMD_INFO_NAME, false);
        }

        List<Controls.IDTSPage> GetPages()
        {
            // The page gets this UI object so it can reach the editor's shared state.
            return new List<Controls.IDTSPage>()
            {
                new RestApiTaskPage(this)
            };
        }

        Form ShowForm(bool debugMode)
        {
            // GetPages is passed as a delegate, so InitForm decides when pages are created; the
            // form is 300 wider and 260 taller than the defaults.
            return InitForm(this, GetPages, PRODUCT_PAGE_HEADER_TITLE, PRODUCT_PAGE_HEADER_IMG, TASK_PAGE_HEADER_IMG, TASK_PAGE_WHITE_IMG, debugMode, DefaultWidth + 300, DefaultHeight + 260);
        }

        public Form InitializeDebug(TaskHost host, Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            // The final argument stays false; only the form is built in debug mode.
            InitializeInternal(host, serviceProvider, connections, variables, TASK_CMD_INFO_NAME, false);

            return ShowForm(true);
        }

        /// <summary>
        /// New and Delete satisfy IDtsTaskUI and take no action.
        /// </summary>
        public void New(IWin32Window parentWindow)
        {

        }

        public void Delete(IWin32Window parentWindow)
        {

        }
    }

}
