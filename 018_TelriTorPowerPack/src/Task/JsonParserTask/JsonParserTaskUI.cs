/*
 * Opens the designer editor for the JSON parser task and defines the argument object that tells
 * its page which parser mode to use. Initialize or InitializeDebug first sets up the base with the
 * task host and services; in debug, it also passes the supplied connections and variables.
 * InitForm then builds the window from BuildPages, which returns one JsonParserTaskPage in JSON
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System.Data.SqlClient;
using Microsoft.DataTransformationServices.Design;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using Task = Microsoft.SqlServer.Dts.Runtime.Task;
using Variables = Microsoft.SqlServer.Dts.Runtime.Variables;
using TelriTor.PowerPack.Controls;
using TelriTor.Common.Xml.Parser;

namespace TelriTor.PowerPack.Task.JsonParserTask
{
    /// <summary>
    /// Carries the parser mode to JsonParserTaskPage, which uses it to choose setting and mapping
    /// types and which controls to show.
    /// </summary>
    public class ParserPropertyPageArg
    {
        public TelriTor.Common.ParserMode ParserMode;
        public ParserPropertyPageArg()
        {
        }
    }

    public class JsonParserTaskUI : TaskUIBase, IDtsTaskUI
    {

        public JsonParserTaskUI()
        {
        }

        public ContainerControl GetView()
        {
            return InitForm(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            InitializeInternal(taskHost, serviceProvider, null, null, "JsonParserTask", true);
        }

        #region Helpers

        List<IDTSPage> BuildPages()
        {
            return new List<IDTSPage> {
	           new JsonParserTaskPage(this,new ParserPropertyPageArg(){ParserMode= TelriTor.Common.ParserMode.Json})
            };
        }

        Form InitForm(bool isDebugMode)
        {
            // The window is 150 wider and 100 taller than the base defaults.
            return InitForm(this, BuildPages, "JSON Parser Task", "JsonParserTask.ico", "Parses JSON and stores values in package variables.", "json-parser-task", isDebugMode, DefaultWidth + 150, DefaultHeight + 100);
        }

        public Form InitializeDebug(Microsoft.SqlServer.Dts.Runtime.TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {

            this.InitializeInternal(host, serviceProvider, connections, variables, "JsonParserTask", true);
            return InitForm(true);
        }
        #endregion



        public void New(IWin32Window parentWindow)
        {
        }

        public void Delete(IWin32Window parentWindow)
        {
        }
    }
}
