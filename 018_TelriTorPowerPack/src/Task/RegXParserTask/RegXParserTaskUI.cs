/*
 * Gives the RegX parser task an editor window by reusing the JSON parser task's page. The page is
 * switched to RegX parsing through a ParserPropertyPageArg carrying ParserMode.RegX. Initialize
 * and InitializeDebug pass the host and services to the base, and Edit(bool) builds the form from
 * a one-page factory.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.RegXParserTask
{
    /// <summary>
    /// Provides an SSIS task with a graphical user interface (GUI).
    /// </summary>
    [CLSCompliant(false)]
    public class RegXParserTaskUI : TaskUIBase, IDtsTaskUI
    {
        public RegXParserTaskUI()
            : base()
        { }

        public System.Windows.Forms.ContainerControl GetView()
        {
            return Edit(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            // The final flag is true here, the same value InitializeDebug passes.
            InitializeInternal(taskHost, serviceProvider, null, null, "RegX Parser", true);
        }


        List<IDTSPage> Edit()
        {
            // The shared JsonParserTaskPage is told through ParserMode.RegX to run in RegX mode.
            List<IDTSPage> pages = new List<IDTSPage> { new JsonParserTask.JsonParserTaskPage(this, new JsonParserTask.ParserPropertyPageArg() { ParserMode = ParserMode.RegX }) };
            return pages;
        }

        Form Edit(bool isDebug)
        {
            // The window is 150 wider and 100 taller than the base defaults.
            return InitForm(this, () => Edit(), ".", "RegX Parser", "RegXParserTaskUI", "20210429_90075_flower_spring_regx-2-500x500.png", isDebug, DefaultWidth + 150, DefaultHeight + 100);
        }

        /// <summary>
        /// Also hands over connections and variables before building the form in debug mode.
        /// </summary>
        public System.Windows.Forms.Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, "RegX Parser", true);
            return Edit(true);
        }

        /// <summary>
        /// New and Delete are empty, so adding or removing the task triggers no UI work.
        /// </summary>
        public void New(System.Windows.Forms.IWin32Window parentWindow)
        {
        }

        public void Delete(System.Windows.Forms.IWin32Window parentWindow)
        {
        }
    }
}
