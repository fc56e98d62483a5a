/*
 * Provides the design-time UI for the HTTP connection manager. Initialize hands the connection
 * manager, the services and a default HTTP connection string to the base class. New and Edit open
 * a configuration form built by GetConfigForm, which holds a single HttpConnectionManagerPage. New
 * first tries MyInitForm with the connections and arguments, and it returns true without showing a
 * form when that call succeeds. Delete does nothing.
 */
using System;
using System.Collections.Generic;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;

namespace TelriTor.PowerPack.ConnectionManager.HttpConnectionManager
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public class HttpConnectionManagerUI : ConnectionManagerUIBase, IDtsConnectionManagerUI
    {
        #region Constructor

        public HttpConnectionManagerUI()
            : base()
        {
        }

        #endregion

        #region Private Members

        private List<IDTSPage> GetPages()
        {
            // A new page is built on each call and is given this UI object as its UIBase.
            return new List<IDTSPage> { new HttpConnectionManagerPage(this) };
        }

        private BaseConnectionManagerForm GetConfigForm(bool isConnMgrNewObject)
        {
            // The type is passed as the literal "HTTP" and must match the one passed to
            // MyInitForm in New; the form is widened by 190 and
            // heightened by 200.
            return (BaseConnectionManagerForm)InitForm(this, GetPages, "HTTP", Res.Caption_HTTPConnectionManagerCaption, Res.HelpKeywordHTTP, Res.HelpLinkHTTP, isConnMgrNewObject, DefaultWidth + 190, DefaultHeight + 200);
        }

        #endregion

        #region IDtsConnectionManagerUI Members

        public void Initialize(ConnectionManager connectionManager, System.IServiceProvider serviceProvider)
        {
            // Compared with the MongoDB UI, only the default connection string and the final flag
            // differ: true here, false there.
            InitializeInternal(connectionManager, serviceProvider, null, null, Res.DefaultConnectionStringHTTP, true);
        }

        public bool New(System.Windows.Forms.IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
        {
            if (MyInitForm(connections, "HTTP", connectionUIArg))
                return true;

            // GetConfigForm is passed as the factory that builds the form.
            return MyInitForm(parentWindow, GetConfigForm);
        }

        public void Delete(System.Windows.Forms.IWin32Window parentWindow)
        {
        }

        public bool Edit(System.Windows.Forms.IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
        {
            // Edit ignores connections and connectionUIArg and always goes through the form
            // factory.
            return MyInitForm(parentWindow, GetConfigForm);
        }


        #endregion
    }
}
