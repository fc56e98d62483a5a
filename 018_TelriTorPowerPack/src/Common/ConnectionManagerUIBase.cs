/*
 * Shared base for connection manager editors. InitializeInternal sets up the UI without component
 * metadata and records the connection manager. InitForm builds a sized, DPI-scaled
 * BaseConnectionManagerForm. The dialog overload of MyInitForm gives that form the inner
 * connection's property bag and shows it modally. On OK it passes the bag's connection string to
 * ConnectionManagerUtils through reflection. The other overload runs the create-new flow.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Controls;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DataTransformationServices.Design;
using Microsoft.SqlServer.Dts.Design;
using System.Windows.Forms;
using System.Reflection;
using TelriTor.Common;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public class ConnectionManagerUIBase : UIBase
    {
        public ConnectionManager ConnectionManager;
        /// <summary>
        /// The bag of the connection manager being edited; MyInitForm sets it before the dialog
        /// opens.
        /// </summary>
        public ConnectionPropBag ConnectionPropBag;

        public ConnectionManagerUIBase()
        {
        }

        public void InitializeInternal(ConnectionManager conn, IServiceProvider serviceProvider, Connections connections = null, Variables variables = null,
            string className = null, bool isFree = false)
        {
            InitializeUI(null, null, serviceProvider, connections, variables, className, isFree);
            ConnectionManager = conn;
        }
        public Form InitForm(UIBase ui, Func<List<IDTSPage>> getPages, string title, string iconfile, string description,
                    string helplink, bool testmode, int width, int height)
        {
            // Unlike the component form, this sets no title, version or hooks; MyInitForm later
            // sets the caption from the connection type.
            ui?.InitParentAppWindow();
            Pages = getPages();

            BaseConnectionManagerForm form = new BaseConnectionManagerForm(ui, Pages,
                                                                   title, iconfile,
                                                                   description, helplink, testmode);
            form.Size = new Size(width, height);
            UIHelper.ScaleByDpi(form, ProductCode.PowerPack, false); //Tried with FindForm but not reliable
            return form;
        }



        internal bool MyInitForm(Connections connections, string stringCreateNew, ConnectionManagerUIArgs connectionUIArg)
        {
            // The Redshift editor's New calls this first and opens its own dialog only when it
            // returns false.
            return SsisTaskHelper.ExecuteCreateNewFlow(ConnectionManager, ServiceProvider, connections, stringCreateNew, connectionUIArg);
        }

        internal bool MyInitForm(IWin32Window parentWindow, System.Func<bool, BaseConnectionManagerForm> get_frm,
            Action<ConnectionPropBag> fixProp = null, Action<ConnectionPropBag, DialogResult> postAction = null)
        {
            bool returnValue = false;
            ParentAppWindow = parentWindow;
            using (BaseConnectionManagerForm dlg = get_frm(false))
            {
                // The inner object's type must carry DtsConnectionAttribute; its display name
                // replaces the title that InitForm gave the dialog.
                DtsConnectionAttribute uitype = (DtsConnectionAttribute)
                    ConnectionManager.InnerObject.GetType().GetCustomAttributes(typeof(DtsConnectionAttribute), false)[0];
                dlg.Text = uitype.DisplayName;

                // The bag is taken from the inner connection itself, not copied, so the dialog
                // edits that object directly.
                ConnectionPropBag connPropBag = ((DtsBaseConnection)ConnectionManager.InnerObject).ConnectionPropBag;

                ConnectionPropBag = connPropBag;
                dlg.ConnectionPropBag = connPropBag;

                // fixProp runs after the dialog holds the bag but before it is shown.
                if (fixProp != null) fixProp(connPropBag);


                if (dlg.ShowDialog(parentWindow) == DialogResult.OK)
                {
                    IErrorCollectionService err = ErrorCollectionService;

                    // Calls the static ConnectionManagerUtils method by name, allowing non-public
                    // members, with the connection manager, the bag's connection string and the
                    // error service.
                    object result = typeof(ConnectionManagerUtils).InvokeMember(
                           "EditConnectionStringWithSqlClientParser",
                           BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod,
                               null, null, new object[] { ConnectionManager, connPropBag.ConnectionString, err });

                    returnValue = true;

                    if (postAction != null)
                        postAction(connPropBag, DialogResult.OK);
                }
                else
                {
                    // Every dialog result other than OK is reported to postAction as Cancel.
                    if (postAction != null)
                        postAction(connPropBag, DialogResult.Cancel);
                }
                try
                {
                    // Reactivating the parent is best effort, so a failure here does not change
                    // the result.
                    UIHelper.ActivateWindow(parentWindow);
                }
                catch { }
            }


            return returnValue;


        }
    }
}
