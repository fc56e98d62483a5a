/*
 * Builds the SSIS design-time editor for an Excel export task, following the same pattern as the
 * CSV export editor. The host calls Initialize, then GetView. Init shows a loading indicator and
 * passes InitPages to InitForm as a callback, with prompt strings and an enlarged size.
 * InitializeDebug sets up the same form in debug mode with explicit connections and variables. It
 * reuses the shared ExportTaskPageBase page.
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

namespace TelriTor.PowerPack.Task.ExcelExportTask
{
    public class ExcelExportTaskUI : TaskUIBase, IDtsTaskUI
    {
        public ExcelExportTaskUI() : base()
        {
        }

        public ContainerControl GetView()
        {
            return Init(false);
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {

            InitializeInternal(taskHost,serviceProvider);
        }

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

            // The first and third strings are the resources
            // SR_PleaseConfigureCrmConnectorConnection and its tooltip. The form is 185 wider and
            // 160 taller than the base defaults, the largest enlargement of these three editors.
            return InitForm(this, InitPages,
                SR_PleaseConfigureCrmConnectorConnection.GetString(),
                SR_PleaseSupplyRequiredOptions.GetString(), 
                SR_PleaseConfigureCrmConnectorConnectionTt.GetString(), 
                SR_PleaseSupplyRequiredOptionsTt.GetString(),
                debug,
                DefaultWidth + 185, DefaultHeight + 160);
        }

        /// <summary>
        /// The meta argument is not used. Debug mode receives connections and variables directly.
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
