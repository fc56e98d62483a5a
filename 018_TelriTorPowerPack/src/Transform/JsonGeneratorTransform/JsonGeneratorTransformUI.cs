/*
 * Supplies the designer editor for the JSON generator data flow component. Initialize, and
 * InitializeDebug with explicit connections and variables, store the component context through
 * InitializeInternal. Edit hands InitForm to the base Edit as the form factory, while
 * InitializeDebug builds the form directly with testing enabled. The form holds the single
 * generator page that GetPages returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.DataTransformationServices.Controls;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using System.Windows.Forms;

using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Design;

//2012 UI Initialization using SSIS interface
//http://code.msdn.microsoft.com/windowsdesktop/Building-a-Pipeline-03b00f7f
//http://msdn.microsoft.com/en-us/library/ms130721.aspx
namespace TelriTor.PowerPack.Transform.JsonGeneratorTransform
{
    //http://msdn.microsoft.com/en-us/library/microsoft.sqlserver.dts.pipeline.idtscomponentui.aspx
    public class JsonGeneratorTransformUI : TelriTor.PowerPack.Common.ComponentUIBase, IDtsComponentUI, TelriTor.PowerPack.Common.IUITesting
    {

        public JsonGeneratorTransformUI()
            : base()
        {
        }


        //Remove a component from the data flow task.
        public void Delete(IWin32Window parentWindow)
        {
        }

        //Print custom help for the component.
        public void Help(IWin32Window parentWindow)
        {
        }

        //Initialize the component UI.
        public void Initialize(Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta, IServiceProvider serviceProvider)
        {
            InitializeInternal(meta, serviceProvider);
        }


        public Form InitializeDebug(Microsoft.SqlServer.Dts.Runtime.TaskHost host, Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta, System.IServiceProvider serviceProvider, Microsoft.SqlServer.Dts.Runtime.Connections connections, Microsoft.SqlServer.Dts.Runtime.Variables variables)
        {
            InitializeInternal(meta, serviceProvider, connections, variables);
            return InitForm(true);

        }

        //Create a component and add it to the data flow task.
        public void New(IWin32Window parentWindow)
        {
        }

        //Edit a component already in the data flow task.
        public bool Edit(IWin32Window parentWindow, Variables variables, Connections connections)
        {
            return Edit(parentWindow, variables, connections, this.InitForm);
        }

        /// <summary>
        /// Returns one JsonGeneratorTransformPage set to the Json format; the same page class given
        /// the Csv format serves the CSV generator. A new list and page are built on every call.
        /// </summary>
        List<TelriTor.PowerPack.Controls.IDTSPage> GetPages()
        {
            return new List<Controls.IDTSPage>() { 
                new JsonGeneratorTransformPage(new Transform.GeneratorTransform.GeneratorTransformPropertyPageArg(TelriTor.Common.Data.FileFormat.Json)) 
            };
        }

        System.Windows.Forms.Form InitForm(bool enableTesting)
        {
            // Takes the window title from the page's PageTitle constant and passes GetPages as a
            // delegate, so the pages are created when the form is built. The window is made 200
            // wider and 150 taller than the defaults.
            return this.InitForm(this.GetPages, JsonGeneratorTransformPage.PageTitle, "JSON", "JSON", "Transform File", "Static", enableTesting, DefaultWidth + 200, DefaultHeight + 150);
        }

    }
}
