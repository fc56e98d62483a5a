/*
 * Connection-manager UI that SSIS calls to create, edit or delete an SMTP connection. New and Edit
 * both build the dialog through CreateFormInstance. CreateFormInstance hands GetPages to the base
 * InitForm along with the names in the constants below, so each form gets a fresh
 * SMTPConnectionManagerPage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.DataTransformationServices.Controls;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;

using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Connectivity;



namespace TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public class SMTPConnectionManagerUI : ConnectionManagerUIBase, IDtsConnectionManagerUI
    {
        // The form's title (also the name of a new connection), icon, description and help link
        // (in no part; from the connection manager's Consts).
        const string TypeNameSmtp = Consts.DISPLAY_NAME_BASE, S_SMT = Consts.CLASSNAME, S400SMTPConnectionmanager = Consts.DESCRIPTION, S500SMTPConnectionmanager = Consts.HELP_URL;

        public SMTPConnectionManagerUI()
        {
        }

        #region IDtsConnectionManagerUI - Special Overloads

        private List<IDTSPage> GetPages()
        {
            return new List<IDTSPage>() { new SMTPConnectionManagerPage(this) };
        }

        /// <summary>
        /// The form is 30 wider and 65 taller than the base DefaultWidth and DefaultHeight.
        /// </summary>
        private BaseConnectionManagerForm CreateFormInstance(bool isNewMode)
        {
            return (BaseConnectionManagerForm)InitForm(this, GetPages, TypeNameSmtp, S_SMT, S400SMTPConnectionmanager, S500SMTPConnectionmanager, isNewMode, DefaultWidth + 30, DefaultHeight + 65);
        }

        #endregion

        #region IDtsConnectionManagerUI - Interface

        public void Initialize(ConnectionManager connectionManager, IServiceProvider serviceProvider)
        {
            InitializeInternal(connectionManager, serviceProvider);
        }

        /// <summary>
        /// If the first MyInitForm call returns true, New returns true without building a form.
        /// Otherwise it shows the same form as Edit.
        /// </summary>
        public bool New(System.Windows.Forms.IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
        {
            if (MyInitForm(connections, TypeNameSmtp, connectionUIArg))
                return true;

            return MyInitForm(parentWindow, CreateFormInstance, null, null);
        }

        /// <summary>
        /// Nothing is done on delete.
        /// </summary>
        public void Delete(System.Windows.Forms.IWin32Window parentWindow)
        {
        }

        /// <summary>
        /// Editing and creating share one path. The connections and connectionUIArg arguments are
        /// not used here.
        /// </summary>
        public bool Edit(System.Windows.Forms.IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
        {
            return MyInitForm(parentWindow, CreateFormInstance, null, null);
        }

        #endregion


    }
}
