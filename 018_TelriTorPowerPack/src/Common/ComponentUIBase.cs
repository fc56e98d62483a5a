/*
 * Shared base for component editors. InitializeInternal sets up the UI from the component
 * metadata. InitForm builds a BaseComponentForm from the pages, sizes and DPI-scales it, and
 * titles it with the component name and file version; Edit shows a form modally.
 * GetConnectionManager finds a connection manager by name in the designer's connections or,
 * failing that, the connection service. The NoSQL-to-DataTable conversion forwards to JsonHelper.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.DataTransformationServices.Design;
using TelriTor.PowerPack.Controls;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Data;
using System.Data;
using TelriTor.Common.Log;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common.UI;
using Microsoft.SqlServer.Dts.Design;
using TelriTor.Common;
using JsonUtil = TelriTor.Common.Util.JsonUtil;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.Common.Connectivity;
using System.Windows.Forms;
using System.Drawing;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public class ComponentUIBase : UIBase
    {
        public const int DEFAULT_SCAN_ROWS = 300;

        public ComponentUIBase()
        {
        }

        /// <summary>
        /// Passes the component metadata in InitializeUI's second slot; ConnectionManagerUIBase
        /// passes null there instead.
        /// </summary>
        protected void InitializeInternal(
            IDTSComponentMetaData100 meta,
            IServiceProvider serviceProvider,
            Connections connections = null,
            Variables variables = null,
            string className = null, bool isFree = false)
        {
            InitializeUI(null, meta, serviceProvider, connections, variables,
                         className, isFree);
        }
        /// <summary>
        /// Returns true only for OK. Reactivating the parent is best effort, so a failure there
        /// does not change the result. The variables and connections the designer hands Edit
        /// replace those of Initialize.
        /// </summary>
        internal bool Edit(IWin32Window parentWindow, Variables variables, Connections connections, Func<bool, Form> get_frm)
        {
            ParentAppWindow = parentWindow;
            if (variables != null) Variables = variables;
            if (connections != null) Connections = connections;
            Form dlg = get_frm(false);
            BaseForm frm = dlg as BaseForm;
            // Only a BaseForm gets the parent window; any other form still opens over parentWindow
            // through ShowDialog.
            if (frm != null && parentWindow != null) frm.ParentAppWindow = parentWindow;

            // Centering on the screen replaces any start position the form set for itself.
            dlg.StartPosition = FormStartPosition.CenterScreen;
            bool result = dlg.ShowDialog(parentWindow) == DialogResult.OK;
            try { UIHelper.ActivateWindow(parentWindow); }
            catch { }
            return result;
        }

        protected Form InitForm(UIBase ui, Func<List<IDTSPage>> getPages,
 string title, string iconfile, string description,
                string helplink, bool testmode, int width, int height)
        {
            ui?.InitParentAppWindow();
            // Pages is stored before the form is built, so the UI and the form hold the same list.
            Pages = getPages();
            BaseComponentForm frm = new BaseComponentForm(ui, Pages, title, iconfile,
                                    description, helplink, testmode);
            frm.Size = new Size(width, height);
            UIHelper.ScaleByDpi(frm, ProductCode.PowerPack, false); //Tried with FindForm but not reliable

            string version = GetAssemblyFileVersion();
            // For example, title "Preview", a component named "JSON Source" and file version V
            // give "Preview | JSON Source (V)".
            string titleExt = title + " | " + Metadata.Name +
                " (" + version + ")";
            frm.Text = titleExt;

            // These hooks let page code change the form's image, title and description through the
            // UI object.
            ui.SetImageFun = frm.SetImage;
            ui.SetTitleFun = frm.SetTitle;
            ui.SetDescFun = frm.SetDesc;

            return frm;
        }
        /// <summary>
        /// The form of this editor; the editors pass the format's short name too, which the form
        /// does not show.
        /// </summary>
        protected Form InitForm(Func<List<IDTSPage>> getPages, string title, string shortName, string iconfile, string description,
                string helplink, bool testmode, int width, int height)
        {
            // Passes this object as the ui, so its own Metadata names the title and its hooks are
            // the ones set.
            return InitForm(this, getPages, title, iconfile, description, helplink, testmode, width, height);
        }

        protected ConnectionManager GetConnectionManager(string connName)
        {
            ConnectionManager conn;

            // The designer's connections are used when set. The connection service is only the
            // fallback, and with neither available the lookup throws.
            if (Connections != null)
            {
                conn = Connections[connName];
            }
            else if (ConnectionService != null)
            {
                conn = ConnectionService.GetConnections()[connName];
            }
            else
                throw new Exception("Unexpected! Both connection and connectionService are nulls");

            return conn;
        }

        /// <summary>
        /// Forwards all arguments unchanged to JsonHelper.ConvertNoSQLEntityListToDataTable.
        /// </summary>
        protected DataTable ConvertNoSQLEntityListToDataTable(IEnumerable<TelriTor.Common.NoSql.INoSQLEntity> list, bool addRowNum = false, bool rawMode = false, bool treatDataAsObj = false, TelriTor.Json.JsonFilterInfo jsonFilterInfo = null)
        => TelriTor.Json.JsonHelper.ConvertNoSQLEntityListToDataTable(list, addRowNum, rawMode, treatDataAsObj, jsonFilterInfo);

    }
}
