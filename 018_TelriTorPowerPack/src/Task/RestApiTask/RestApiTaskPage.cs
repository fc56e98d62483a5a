using System.Drawing;
using System.Windows.Forms;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.RestApiTask
{
    /// <summary>
    /// Written from its callers, RestApiTaskUI and SalesforceApiTaskUI: the settings of a
    /// RestApiTaskBase task in the property grid of TaskSettingsPage, and above it the connection
    /// (RequestUrlConnection) chosen among the package's connections of the task's kind
    /// (GetConnectionList).
    /// </summary>
    public class RestApiTaskPage : TaskSettingsPage
    {
        readonly ConnectionPicker connectionPicker = new ConnectionPicker { Name = "connectionPicker", Dock = DockStyle.Fill };

        public RestApiTaskPage(UIBase ui) : base(ui)
        {
            var panel = new Panel { Dock = DockStyle.Top, Height = 28 };
            panel.Controls.Add(connectionPicker);
            panel.Controls.Add(new Label { Text = "Connection", Dock = DockStyle.Left, Width = 100, TextAlign = ContentAlignment.MiddleLeft });
            Controls.Add(panel);
        }

        RestApiTaskBase TaskSettings => (RestApiTaskBase)Settings;

        public override bool LoadUI()
        {
            if (!base.LoadUI())
                return false;
            connectionPicker.LoadConnections(((ISupportConnection)Settings).GetConnectionList(), ConnectionService, Connections, TaskSettings.RequestUrlConnection);
            connectionPicker.SelectedIndexChanged += (s, e) =>
            {
                TaskSettings.RequestUrlConnection = connectionPicker.SelectedConnectionId;
                gridSettings.Refresh();
            };
            return true;
        }

        /// <summary>
        /// As the task's Validate: the URL of the request's access mode, and the variable a
        /// response saved to a variable goes to.
        /// </summary>
        public override bool ValidateUI()
        {
            var s = TaskSettings;
            var mode = s.GetRequestAccessMode();
            if (mode == HttpRequestAccessMode.DirectUrl && string.IsNullOrWhiteSpace(s.RequestUrl))
                return ShowError("Please enter the request URL (RequestUrl).");
            if (mode == HttpRequestAccessMode.UrlFromVariable && string.IsNullOrWhiteSpace(s.GetRequestUrlVariable()))
                return ShowError("Please enter the variable that holds the request URL (RequestUrlVariable).");
            if (mode == HttpRequestAccessMode.UrlFromConnection && !connectionPicker.IsSelectionValid)
                return ShowError("Please select the connection (RequestUrlConnection).");
            if (s.SaveResponse && s.ResponseAccessMode == HttpResponseAccessMode.Variable && string.IsNullOrWhiteSpace(s.ResponseDataVariable))
                return ShowError("Please enter the variable the response is saved to (ResponseDataVariable).");
            return ShowError("");
        }
    }
}
