/*
 * Builds the SSIS design-time editor for a CSV export task. The host calls Initialize to pass in
 * the task host and service provider, then GetView to get the form. Init shows a loading indicator
 * and hands InitPages to InitForm as a callback, along with prompt and tooltip strings and a size
 * enlarged from the base defaults. InitializeDebug takes explicit connections and variables and
 * builds the same form in debug mode. New and Delete do nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.CsvExportTask
{
    public class CsvExportTaskUI : TaskUIBase, IDtsTaskUI
    {
        public CsvExportTaskUI() : base()
        {
        }

        public ContainerControl GetView()
        {
            // Builds the form in non-debug mode. A Form is a ContainerControl, so it satisfies the
            // interface's return type.
            return Init(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {

            InitializeInternal(taskHost,serviceProvider);
        }

        /// <summary>
        /// Passed to InitForm as a delegate rather than called here, so the page is created only
        /// when InitForm needs it. The single page is the shared ExportTaskPageBase.
        /// </summary>
        List<IDTSPage> InitPages()
        {
            return new List<IDTSPage>()
            {
                new ExportTaskPageBase (this)
            };
        }

        Form Init(bool debug)
        {
            // Shows the loading indicator with empty text before the form is built.
            BaseForm.ShowLoading("", "", null);

            // The first and third strings are the file prompt and its tooltip. The second and
            // fourth are the generic required-options prompt and its tooltip. The form is 180
            // wider and 120 taller than the base defaults.
            return InitForm(this, InitPages,
                SR_PleaseSupplyFile.GetString(),
                SR_PleaseSupplyRequiredOptions.GetString(), 
                SR_PleaseSupplyFileTt.GetString(), 
                SR_PleaseSupplyRequiredOptionsTt.GetString(),
                debug,
                DefaultWidth + 180, DefaultHeight + 120);
        }

        /// <summary>
        /// The meta argument is not used. Connections and variables are supplied directly instead
        /// of coming from a service provider.
        /// </summary>
        public Form InitializeDebug(TaskHost host, Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider,connections,variables);
            return Init(true);
        }

        public void New(IWin32Window parentWindow)
        {
            
        }

        public void Delete(IWin32Window parentWindow)
        {
        }
    }
}
