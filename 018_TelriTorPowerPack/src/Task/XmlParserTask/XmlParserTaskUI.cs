/*
 * Hosts the XML parser task editor by reusing the JSON parser page in XML mode. Initialize passes
 * a literal key to the base, while InitializeDebug passes a looked-up string together with the
 * given connections and variables. Both pass true as the final argument. GetView and
 * InitializeDebug build the form through InitForm with that single page.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Task.JsonParserTask;

#endregion

namespace TelriTor.PowerPack.Task.XmlParserTask
{
    public class XmlParserTaskUI : TaskUIBase, IDtsTaskUI
    {
        #region Constructors

        public XmlParserTaskUI()
        {
        }

        #endregion

        #region Public Methods

        public ContainerControl GetView()
        {
            return CreateForm(false);
        }

        public void Initialize(TaskHost taskHost, System.IServiceProvider serviceProvider)
        {
            // Passes null for connections and variables; the debug path supplies them.
            InitializeInternal(taskHost, serviceProvider, null, null, "Generic.XmlTask", true);
        }

        private List<IDTSPage> GetPages()
        {
            // The page comes from the JSON parser task, and ParserMode.Xml makes it parse XML.
            return new List<IDTSPage>
            {
                new JsonParserTaskPage(this, new JsonParserTask.ParserPropertyPageArg()
                {
                    ParserMode= ParserMode.Xml
                })
            };
        }

        private Form CreateForm(bool isDebugMode)
        {
            // The form is 150 pixels wider and 100 pixels taller than the default.
            return InitForm(this, GetPages, A.a.go(42945), A.a.go(42976), A.a.go(43079), A.a.go(43375), isDebugMode, DefaultWidth+150, DefaultHeight+100);
        }


        public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, System.IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, A.a.go(42918), true);
            return this.CreateForm(true);
        }

        /// <summary>
        /// New and Delete do nothing.
        /// </summary>
        public void New(IWin32Window parentWindow)
        {
        }

        public void Delete(IWin32Window parentWindow)
        {
        }

        #endregion
    }
}
