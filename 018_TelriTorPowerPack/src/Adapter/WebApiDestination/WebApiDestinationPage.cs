using System.Drawing;
using System.Windows.Forms;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Adapter.WebApiDestination
{
    /// <summary>
    /// Written from its caller (WebApiDestinationUI; in no part): the Web API Destination's page. The
    /// runtime connection (an HTTP or an OAuth connection, optional) is picked in a ConnectionPicker;
    /// the request URL, method, headers, body, content type and the batch and request flags are the
    /// component's custom properties, shown in a property grid through ComponentObjectSetting. OK
    /// writes them back and, when Args.ReinitializeMetadataOnSave, rebuilds the metadata (the input
    /// columns of the placeholders in the URL, body and headers).
    /// </summary>
    public class WebApiDestinationPage : BaseComponentPage, IDTSPersistSupport
    {
        const string ConnectionKinds = "ZS-HTTP,ZS-OAUTH";

        readonly ConnectionPicker connectionPicker = new ConnectionPicker { Name = "connectionPicker", Location = new Point(90, 4), Height = 26 };
        readonly PropertyGrid propertyGrid = new PropertyGrid { Name = "propertyGrid", Dock = DockStyle.Fill };
        ComponentObjectSetting settings;

        public WebApiDestinationPage(UIBase ui, WebApiDestinationPageArg args) : base(ui)
        {
            Args = args;
            var connectionRow = new Panel { Dock = DockStyle.Top, Height = 32 };
            connectionRow.Controls.Add(new Label { Text = "Connection:", Location = new Point(3, 8), AutoSize = true });
            connectionPicker.Width = 300;
            connectionRow.Controls.Add(connectionPicker);
            Controls.Add(propertyGrid);
            Controls.Add(connectionRow);
        }

        public WebApiDestinationPageArg Args { get; }

        public bool LoadUI()
        {
            connectionPicker.LoadConnections(ConnectionKinds, ConnectionService, Connections, GetConnection());
            settings = new ComponentObjectSetting(Metadata);
            propertyGrid.SelectedObject = settings;
            return true;
        }

        /// <summary>
        /// The destination builds its metadata through its runtime connection (ReinitializeMetaData
        /// acquires it), so a connection must be picked.
        /// </summary>
        public bool ValidateUI()
        {
            bool valid = true;
            if (!connectionPicker.IsSelectionValid)
                UIInst.SetErrorAndFlag("Select the HTTP or OAuth connection.", out valid);
            return valid;
        }

        public bool SaveUI()
        {
            settings.Save();
            SetConnection(connectionPicker.SelectedConnectionId);
            if (Args.ReinitializeMetadataOnSave)
                DesigntimeComponent.ReinitializeMetaData();
            return true;
        }
    }
}
