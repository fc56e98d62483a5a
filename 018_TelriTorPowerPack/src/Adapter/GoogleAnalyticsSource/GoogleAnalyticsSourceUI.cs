/*
 * Supplies the design-time editor for the analytics source, following the same pattern as the
 * sibling source editors. Initialize and InitializeDebug register the component under the key
 * "GoogleAnalyticsSource"; only the debug path passes connections and variables and returns a
 * form. Edit and InitializeDebug both obtain their form from GetDebugForm. No GetPages is defined
 * in this class, so the page factory passed to InitForm is the one inherited from
 * GoogleDataSourceUIBase.
 */
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.GoogleData;
using Action = System.Action;
using Connections = Microsoft.SqlServer.Dts.Runtime.Connections;

namespace TelriTor.PowerPack.Adapter.GoogleAnalyticsSource    {

    public class GoogleAnalyticsSourceUI : GoogleDataSourceUIBase, IDtsComponentUI,IUITesting  {

        public GoogleAnalyticsSourceUI() { }

        public void Delete(IWin32Window parentWindow) { }
        public void Help(IWin32Window parentWindow) { }

        public void Initialize(IDTSComponentMetaData100 meta, IServiceProvider serviceProvider    ){
            base.InitializeInternal(meta, serviceProvider, null, null, "GoogleAnalyticsSource", false);
        }

        public System.Windows.Forms.Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider,
            Connections connections, Variables variables)
        {
            base.InitializeInternal(meta, serviceProvider, connections, variables, "GoogleAnalyticsSource", false);
            return GetDebugForm(true);
        }
        
        //Just call main  Initialize. dont use the visual wizard when adding object. 
        public void New(IWin32Window parentWindow)    {  }

        //This gets called when you right click and select "Edit" Option
        public Boolean Edit (IWin32Window parentWindow, Variables variables, Connections connections)
        {
            return base.Edit(parentWindow, variables, connections, GetDebugForm);
        }
        
        private Form GetDebugForm(bool debugMode)
        {
            // The window is 100 wider and 195 taller than the base defaults, a different size from
            // the other source editors.
            return base.InitForm(this, GetPages, "Google Analytics Source Debug", "Read Google Analytics Data", "Google", "googleAnaltyticsSourcePage", debugMode, DefaultWidth+100,DefaultHeight+195);
        }

    }
}
