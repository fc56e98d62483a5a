#pragma warning disable 1591, 618, 108

namespace TelriTor.Common.UI.Controls
{
    using System.Windows.Forms;

    using TelriTor.Common;
    using TelriTor.Common.Data.MapFile;
    using TelriTor.Common.Xml;
    using TelriTor.Common.Util;
    using TelriTor.Common.UI;
    using TelriTor.Common.UI.Controls;
    public partial class ConnectionEditorControl : System.Windows.Forms.UserControl
    {
        
        public ConnectionEditorControl()
        {
            this.InitializeComponent();
        }
    }
}
#pragma warning restore 1591
