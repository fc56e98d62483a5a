/*
 * Supplies the design-time editor for the REST API task in the SSIS designer. The designer calls
 * Initialize with the task host and services, then GetView, which builds a form holding one editor
 * page tied to this object. InitializeDebug does both steps in one call and also takes connections
 * and variables. New and Delete do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TaskEditing;

namespace TelriTor.PowerPack.Task.RestApiTask
{
    public class RestApiTaskUI : TaskUIBase, IDtsTaskUI
    {
        public RestApiTaskUI()
            : base()
        {
        }

        #region IDtsTaskUI Members

        public System.Windows.Forms.ContainerControl GetView()
        {
            return CreateUI(false);
        }
        
        public void Initialize(TaskHost taskHost, System.IServiceProvider serviceProvider)
        {
            // Connections and variables are passed as null on this path; only InitializeDebug
            // supplies them.
            InitializeInternal(taskHost, serviceProvider, null, null, ResourceStrings.gs(67571), false);
        }

        /// <summary>
        /// Handed to InitForm as a delegate, so the base builds the pages; each call returns a
        /// fresh list with one page bound to this UI.
        /// </summary>
        private List<IDTSPage> CreatePages()
        {
            List<IDTSPage> list = new List<IDTSPage>();
            list.Add(new RestApiTaskPage(this));
            return list;
        }
        private Form CreateUI(bool isDebug)
        {
            // The form is enlarged beyond the base defaults, 300 wider and 260 taller.
            return InitForm(this
                , CreatePages
                , "SAAS REST API Task Editor"
                , "You can downloaded lot of free Community Tasks and Components after you Install PowerPack from https://www.vendor.example/downloads which is needed for all features to work for SSIS Suite of components by TelriTor LLC."
                , "https://www.vendor.example/products/ssis-powerpack/ssis-rest-api-task/"
                , ResourceStrings.gs(68186)
                , isDebug,
                DefaultWidth+300,
                DefaultHeight + 260);
        }
        public System.Windows.Forms.Form InitializeDebug(TaskHost host, Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta, System.IServiceProvider serviceProvider, Microsoft.SqlServer.Dts.Runtime.Connections connections, Microsoft.SqlServer.Dts.Runtime.Variables variables)
        {
            // Runs before CreateUI, keeping the same initialize-then-build order that Initialize
            // and GetView follow.
            InitializeInternal(host, serviceProvider, connections, variables, ResourceStrings.gs(67571), false);

            return CreateUI(true);
        }
        public void New(IWin32Window parentWindow)
        {
            //Not Used
        }
        public void Delete(IWin32Window parentWindow)
        {
            //Not Used
        }
        #endregion
       
    }
}
