/*
 * Shows a component's settings in a property grid. LoadUI builds a ComponentObjectSetting from the
 * base page's Metadata and binds it to the grid. SaveUI then calls Save on that same object, so
 * edits made in the grid between the two calls are what get written. LoadUI has to run before
 * SaveUI, because only the load path assigns the shared componentObject field.
 */
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Controls
{
    public partial class ComponentGeneralView :BaseComponentPage , IDTSPersistSupport
    {
        ComponentObjectSetting componentObject;

        public ComponentGeneralView(string title="General / Parameters")
            : base(null, title)
        {
            InitializeComponent();
        }

        public bool ValidateUI()
        {
            bool valid = true;

            return valid;
        }

        public bool SaveUI()
        {
            bool retStatus = true;

            SaveSettings();

            return retStatus;
        }

        public bool LoadUI()
        {
            bool retStatus = true;
            

            componentObject = LoadSettings();
            propertyGrid1.SelectedObject = componentObject;

            return retStatus;
        }

        private void SaveSettings()
        {
            componentObject.Save();
        }

        private ComponentObjectSetting LoadSettings()
        {
            // Each load builds a new settings object from Metadata, so any grid edits on the
            // previous object that were never saved are dropped.
            componentObject = new ComponentObjectSetting(Metadata);

            return componentObject;
            
        }

        public override void ShowingPage()
        {
            base.ShowingPage();
        }

        public override void LeavingPage()
        {
            base.LeavingPage();
        }
    }
}
