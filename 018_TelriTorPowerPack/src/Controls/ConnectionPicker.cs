using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;

namespace TelriTor.PowerPack.Controls
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;

    /// <summary>
    /// Connection types for ConnectionPicker.LoadConnections.
    /// </summary>
    public static class ConnectionTypes
    {
        /// <summary>
        /// No type given: every connection is listed.
        /// </summary>
        public const string All = "";

        /// <summary>
        /// The other names the editors give a kind of connection (a task's GetConnectionList, a
        /// page title), with the creation names of the connections of that kind.
        /// </summary>
        public static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "WEBREQUEST", "ZS-HTTP" },
            { "SalesforceConnection", "ZS-SALESFORCE" },
            { "Microsoft DynamicsCRM", "ZS-DYNAMICS-CRM" },
            { "Excel", "ZS-EXCEL" },
            { "GOOGLEDATA", "ZS-GOOGLE-DATA" },
            // The captions of the Redshift transfer page's pickers: the source database, the
            // Redshift target, the S3 stage.
            { "Source Connection", "ADO.NET,ZS-POSTGRESQL,ZS-AWS-REDSHIFT" },
            { "Source File/Folder Connection", "ZS-AWS-REDSHIFT" },
            { "Source Or Destination Table", "ZS-AWS-STORAGE" },
        };
    }

    /// <summary>
    /// Written from its callers: a drop-down of the package's connection managers of the given
    /// types (comma separated; a connection matches when its CreationName is one of them or
    /// starts with one and a colon, as "ADO.NET:..."; a name of ConnectionTypes.Aliases stands for
    /// its creation names; no types lists all). AddCreateNew is kept
    /// but not acted on: the designer's create-new entry needs a connection service that creates
    /// connections, which the host has not.
    /// </summary>
    public class ConnectionPicker : UserControl
    {
        readonly ComboBox cboConnection = new ComboBox { Name = "cboConnection", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(0, 2) };
        Connections _connections;

        public ConnectionPicker()
        {
            cboConnection.Width = Width;
            cboConnection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboConnection.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
            Controls.Add(cboConnection);
        }

        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// The selected connection's settings were changed in its editor (EditConnection).
        /// </summary>
        public event EventHandler SettingChanged;

        public bool AddCreateNew { get; set; }

        public string ConnectionTypes { get; set; }

        public int DropDownWidth { get { return cboConnection.DropDownWidth; } set { cboConnection.DropDownWidth = value; } }

        /// <summary>
        /// Lists the connections of the given types and selects the one whose ID or name is
        /// selectedConnection. What the editors pass after addCreateNew (a flag and texts, always
        /// true and empty) is not acted on.
        /// </summary>
        public void LoadConnections(string connectionTypes, IDtsConnectionService connectionService, Connections connections, string selectedConnection, bool addCreateNew = false,
            bool otherOption = false, params string[] texts)
        {
            ConnectionTypes = connectionTypes;
            AddCreateNew = addCreateNew;
            _connections = connections ?? connectionService?.GetConnections();
            var types = (connectionTypes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim())
                .SelectMany(t => (PowerPack.Controls.ConnectionTypes.Aliases.TryGetValue(t, out var creationNames) ? creationNames : t).Split(',')).ToList();
            cboConnection.Items.Clear();
            if (_connections != null)
                foreach (ConnectionManager cm in _connections)
                    if (types.Count == 0 || types.Any(t => string.Equals(cm.CreationName, t, StringComparison.OrdinalIgnoreCase)
                                                        || (cm.CreationName ?? "").StartsWith(t + ":", StringComparison.OrdinalIgnoreCase)))
                        cboConnection.Items.Add(new ListItem(cm.Name, cm.ID));
            cboConnection.SelectedItem = cboConnection.Items.Cast<ListItem>().FirstOrDefault(li =>
                string.Equals((string)li.Value, selectedConnection, StringComparison.OrdinalIgnoreCase) || li.Text == selectedConnection);
        }

        public bool IsSelectionValid => SelectedConnectionManager != null;

        public string SelectedConnectionId => (cboConnection.SelectedItem as ListItem)?.Value as string ?? "";

        public string SelectedConnectionName => (cboConnection.SelectedItem as ListItem)?.Text ?? "";

        public ConnectionManager SelectedConnectionManager
        {
            get
            {
                string id = SelectedConnectionId;
                return id.Length > 0 && _connections != null && _connections.Contains(id) ? _connections[id] : null;
            }
        }

        /// <summary>
        /// An open-able database connection of the selected connection manager (see
        /// SsisHelper.GetDBConnectionFromSsisConnectionMgr); null when none is selected.
        /// </summary>
        public System.Data.IDbConnection GetActiveConnection()
        {
            return TelriTor.PowerPack.Common.SsisHelper.GetDBConnectionFromSsisConnectionMgr(SelectedConnectionManager);
        }

        /// <summary>
        /// Opens the selected connection's editor (the class its [DtsConnection] UITypeName names)
        /// as the designer does; on OK SettingChanged is raised.
        /// </summary>
        public void EditConnection()
        {
            var cm = SelectedConnectionManager;
            var attr = cm == null ? null : (DtsConnectionAttribute)Attribute.GetCustomAttribute(cm.InnerObject.GetType(), typeof(DtsConnectionAttribute), false);
            if (attr == null || string.IsNullOrEmpty(attr.UITypeName))
                return;
            var ui = (IDtsConnectionManagerUI)Activator.CreateInstance(cm.InnerObject.GetType().Assembly.GetType(attr.UITypeName.Split(',')[0].Trim(), true));
            ui.Initialize(cm, null);
            if (ui.Edit(FindForm(), _connections, new ConnectionManagerUIArgs()))
                SettingChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
