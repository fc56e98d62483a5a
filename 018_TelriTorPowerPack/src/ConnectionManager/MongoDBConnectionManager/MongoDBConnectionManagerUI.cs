/*
 * Provides the design-time UI for the MongoDB connection manager, built the same way as the HTTP
 * one. Initialize passes a default MongoDB connection string to the base class. New tries
 * MyInitForm with MongoDBConnection.CmType first and opens the configuration form only if that
 * call returns false. Edit always opens the form, and Delete does nothing.
 */
using System.Collections.Generic;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.MongoDB;

namespace TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager
{
    public class MongoDBConnectionManagerUI : ConnectionManagerUIBase, IDtsConnectionManagerUI
    {
        #region Constructor

        public MongoDBConnectionManagerUI()
            : base()
        {
        }

        #endregion

        #region Private Members

        private List<IDTSPage> GetPages()
        {
            // The form gets exactly one page, bound to this UI object.
            return new List<IDTSPage> { new MongoDBConnectionManagerPage(this) };
        }

        private BaseConnectionManagerForm GetConfigForm(bool isConnMgrNewObject)
        {
            // The type comes from MongoDBConnection.CmType, the same value New uses. The form is
            // widened by 80 and heightened by 65.
            return (BaseConnectionManagerForm)InitForm(this, GetPages, MongoDBConnection.CmType, Res.Caption_MongoDBConnectionManagerCaption, Res.HelpKeywordMongoDB, Res.HelpLinkMongoDB, isConnMgrNewObject, DefaultWidth + 80, DefaultHeight + 65);
        }

        #endregion

        #region IDtsConnectionManagerUI Members

        public void Initialize(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connectionManager, System.IServiceProvider serviceProvider)
        {
            // The last argument is false here, while the HTTP UI passes true.
            InitializeInternal(connectionManager, serviceProvider, null, null, Res.DefaultConnectionStringMongoDB, false);
        }

        public bool New(System.Windows.Forms.IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
        {
            // A true result ends New without any form being shown.
            if (MyInitForm(connections, MongoDBConnection.CmType, connectionUIArg))
                return true;

            return MyInitForm(parentWindow, GetConfigForm);
        }

        public void Delete(System.Windows.Forms.IWin32Window parentWindow)
        {
        }

        public bool Edit(System.Windows.Forms.IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
        {
            // The connections and connectionUIArg arguments are not used.
            return MyInitForm(parentWindow, GetConfigForm);
        }


        #endregion
    }
}
