/*
 * Lets the user pick a storage permission for the task being edited. The combo box is filled with
 * the values of AzureStoragePermission; LoadUI selects the task's current Permission, and SaveUI
 * casts the chosen item back onto the task. Both reach the task through InnerTask, which unwraps
 * the host's inner object.
 */
using System.Windows.Forms;

using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.Azure.Storage;


namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    public partial class AzureStorageTaskAdvancedPage : BaseTaskPage, IDTSPersistSupport
    {
        public AzureStorageTaskAdvancedPage(UIBase ui)
            : base(ui, "AzureStorageTaskAdvancedPage")
        {
            InitializeComponent();

            Title = "Advanced";

            // The list holds enum values, so load and save match and cast items directly.
            cmbPermission.DataSource = TelriTor.PowerPack.Common.SsisHelper.GetEnumValues(typeof(AzureStoragePermission), null);
        }


        public AzureStorageTask InnerTask
        {
            get
            {
                // Null when no task host is set; LoadUI and SaveUI expect Task to be assigned
                // first.
                if (Task != null)
                    return (AzureStorageTask)Task.InnerObject;
                return null;
            }
        }

        #region IDTSPage Members

        public bool ValidateUI()
        {
            return true;
        }

        public bool SaveUI()
        {
            InnerTask.Permission = (AzureStoragePermission)cmbPermission.SelectedItem;

            return true;
        }

        public bool LoadUI()
        {
            AzureStorageTask task = InnerTask;
            cmbPermission.SelectedItem = task.Permission;

            return true;
        }
        #endregion
    }
}
