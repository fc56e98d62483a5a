/*
 * Supplies the design-time editor for the CRM source component. Initialize and InitializeDebug
 * both hand the component metadata and the fixed key "DynamicsCrmSource" to InitializeInternal,
 * but only the debug path passes connections and variables and returns a form right away. Edit and
 * InitializeDebug both get their form from GetDebugForm, which passes GetPages to InitForm as the
 * page factory. GetPages supplies the page defaults and a factory for fresh DynamicsCrmDataRequest
 * objects, and GetExamples returns a newly built example list on each call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Log;
using TelriTor.Crm;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.CrmData;
using Action = System.Action;
using Connections = Microsoft.SqlServer.Dts.Runtime.Connections;

namespace TelriTor.PowerPack.Adapter.DynamicsCrmSource {

    public class DynamicsCrmSourceUI : CrmSourceUIBase<DynamicsCrmDataAccessMode>, IDtsComponentUI, IUITesting, ISupportExamples {

        public DynamicsCrmSourceUI() { }

        public void Delete(IWin32Window parentWindow) { }
        public void Help(IWin32Window parentWindow) { }

        public void Initialize(IDTSComponentMetaData100 meta, IServiceProvider serviceProvider    ){
            // Connections and variables are null on this path; only InitializeDebug supplies them.
            base.InitializeInternal(meta, serviceProvider, null, null, "DynamicsCrmSource", false);
        }

        public System.Windows.Forms.Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider,
            Connections connections, Variables variables)
        {
            base.InitializeInternal(meta, serviceProvider, connections, variables, "DynamicsCrmSource", false);
            return GetDebugForm(true);
        }
        
        //Just call main  Initialize. dont use the visual wizard when adding object. 
        public void New(IWin32Window parentWindow)    {  }

        //This gets called when you right click and select "Edit" Option
        public Boolean Edit (IWin32Window parentWindow, Variables variables, Connections connections)
        {
            // GetDebugForm is passed as a delegate, not called, so the form is built only if and
            // when the base method invokes it.
            return base.Edit(parentWindow, variables, connections, GetDebugForm);
        }
        
        private Form GetDebugForm(bool debugMode)
        {
            // The window is sized 350 wider and 130 taller than the base defaults.
            return base.InitForm(this, GetPages, "Microsoft DynamicsCRM Source Debug", "Get list of all available objects from Microsoft DynamicsCRM", "DynamicsCRM", "dynamicsCrmSourcePage", debugMode, DefaultWidth+350,DefaultHeight+130);
        }

        //This Function prepares all pages which you will see when editing this component
        private List<PowerPack.Controls.IDTSPage> GetPages()
        {
            var pageTitle = "Microsoft DynamicsCRM";
            var defaultMode = DynamicsCrmDataAccessMode.Query;
            var defaultPageSize = 2000;
            var pageSizeDefaultEnabled = true;
            var showPreviewLimitOption = false;
            

            // The last argument is a factory, not an instance, so each invocation yields a new
            // DynamicsCrmDataRequest.
            return GetPages(pageTitle, defaultMode, defaultPageSize, pageSizeDefaultEnabled, showPreviewLimitOption, null,() => new DynamicsCrmDataRequest());
        }

        public void ResetExamples(object ui) { }
        
        public List<ExampleInfo> GetExamples(object ui) { return new DynamicsCrmExamples().GetExamples(); }

    }
}
