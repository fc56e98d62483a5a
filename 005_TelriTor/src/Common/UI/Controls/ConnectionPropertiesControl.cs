using System;
using System.Windows.Forms;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Written from the callers of the connection panels that are in no file (HttpConnectionControl,
    /// AmazonStorageConnectionControl): the settings panel of a connection's property bag. LoadUI
    /// shows a copy of the connection (made through its connection string) in a property grid;
    /// SaveUI writes the copy's settings back into the connection, so Cancel leaves it unchanged.
    /// </summary>
    public class ConnectionPropertiesControl : UserControl
    {
        readonly System.Windows.Forms.PropertyGrid _grid = new System.Windows.Forms.PropertyGrid { Name = "propertyGrid", Dock = DockStyle.Fill, ToolbarVisible = false };
        ConnectionPropBag _connection;

        public event EventHandler ValueChanged;

        public ConnectionPropertiesControl()
        {
            Controls.Add(_grid);
            _grid.PropertyValueChanged += (s, e) => ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The copy being edited.
        /// </summary>
        protected ConnectionPropBag Edited => (ConnectionPropBag)_grid.SelectedObject;

        protected bool LoadConnection(ConnectionPropBag connection)
        {
            _connection = connection;
            var copy = (ConnectionPropBag)connection.GetNewInstance();
            copy.ConnectionString = connection.ConnectionStringFull;
            _grid.SelectedObject = copy;
            return true;
        }

        public bool SaveUI()
        {
            _connection.ConnectionString = Edited.ConnectionStringFull;
            return true;
        }
    }

    /// <summary>
    /// The HTTP connection's settings panel (see ConnectionPropertiesControl); a URL is required.
    /// </summary>
    public class HttpConnectionControl : ConnectionPropertiesControl
    {
        public bool LoadUI(HttpConnection connection) => LoadConnection(connection);

        public bool ValidateUI(out string msg)
        {
            msg = string.IsNullOrEmpty(((HttpConnection)Edited).Url) ? "Please enter URL." : "";
            return msg == "";
        }
    }
}
