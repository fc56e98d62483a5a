/*
 * Supplies the design-time editor for the HTML table source. Initialization and Edit follow the
 * shared path, building the form through GetDebugForm, which passes GetPages to InitForm. GetPages
 * builds its two pages directly here. The first is a property page that is given GetPreviewData as
 * its preview callback. The second is a columns page wired to the property page's dirty flag and
 * column providers, so both pages share one change state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Log;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using Connections = Microsoft.SqlServer.Dts.Runtime.Connections;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource    {

    public class HtmlTableSourceUI : ComponentUIBase, IDtsComponentUI ,IUITesting  {

        public HtmlTableSourceUI() { }

        public void Delete(IWin32Window parentWindow) { }
        public void Help(IWin32Window parentWindow) { }

        public void Initialize(IDTSComponentMetaData100 meta, IServiceProvider serviceProvider    ){
            base.InitializeInternal(meta, serviceProvider, null, null, "HtmlTableSource", false);
        }

        public System.Windows.Forms.Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider,
            Connections connections, Variables variables)
        {
            base.InitializeInternal(meta, serviceProvider, connections, variables, "HtmlTableSource", false);
            return GetDebugForm(true);
        }
        
        //Just call main  Initialize. dont use the visual wizard when adding object. 
        public void New(IWin32Window parentWindow)    {  }

        //This gets called when you right click and select "Edit" Option
        public Boolean Edit (IWin32Window parentWindow, Variables variables, Connections connections)
        {
            return base.Edit(parentWindow, variables, connections, GetDebugForm);
        }
        
        //This Function prepares all pages which you will see when editing this component
        private List<PowerPack.Controls.IDTSPage> GetPages()
        {
        
            // ReinitializeMetadataOnSave is turned off here, replacing its default value of true.
            var sqlPage = new HtmlTableSourcePropertyPage(this,new HtmlTablePropertyPageArg(GetPreviewData) {ReinitializeMetadataOnSave = false});
            
            // The columns page reads and sets the dirty flag through sqlPage and gets its external
            // and output columns from sqlPage, so sqlPage must be created first. A default scan of
            // 3000 rows is handed to the columns page.
            var commonPage = new ColumnsEditPage(this, new ColumnsEditPageArgs(sqlPage.GetDirtyFlag, sqlPage.SetDirtyFlag)
                {
                    PopulateExternalColumns = sqlPage.ProvideExternalColumns,
                    PopulateOutputColumns = sqlPage.ProvideOutputColumns,
                    DefaultScanRow=3000,
                }
            );

            // The property page comes first in the list and the columns page second.
            return new List<PowerPack.Controls.IDTSPage> { sqlPage,commonPage };
        }
        
        private Form GetDebugForm(bool debugMode)
        {
            return base.InitForm(this, GetPages, "Html Source Debug", "HTML Source designtime property", "HTML", "htmlTablePropertyPage", debugMode, DefaultWidth+265,DefaultHeight+120);
        }

        DataTable GetPreviewData(TableFetchSettings settings)
        {
            // Passes null as the first argument along with the given settings, and returns the
            // helper's table unchanged.
            return HtmlTableHelper.GetTableDataAsAdoNetTable(null,settings);
                
        }
    
    }
}
