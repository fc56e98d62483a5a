/*
 * Edits the storage class, basic permission, grant list and encryption-key source of a task whose
 * inner object implements IS3StorageAndEncryption. LoadUI fills the three enum drop-downs and the
 * key path selector from that object, and SaveUI reads the controls back into it, so LoadUI must
 * run first for the combos to hold values of the right enum types. The _loadingUI flag marks spans
 * where code is setting controls, so the encryption change handler ignores them. The key button
 * generates a key and, after confirmation, writes it to the source the path selector points at.
 */
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.Util;
using TelriTor.IO;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Dialogs;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;

    public partial class AmazonStorageTaskAdvancedPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// True while the constructor or LoadUI is setting controls;
        /// cmbEncryption_SelectedIndexChanged returns early while it is set.
        /// </summary>
        private bool _loadingUI;
        public AmazonStorageTaskAdvancedPage(UIBase ui) : base(ui, "AmazonStorageTaskAdvancedPage")
        {
            // Set around InitializeComponent so events raised while the designer code builds the
            // controls are ignored.
            _loadingUI = true;
            InitializeComponent();
            Title = "Advanced Options";
            _loadingUI = false;
        }

        public IS3StorageAndEncryption InnerTask
        {
            get
            {
                // Null when no task is attached; otherwise the cast throws if the inner object
                // does not implement IS3StorageAndEncryption.
                return Task != null ? (IS3StorageAndEncryption)Task.InnerObject : null;
            }
        }

        /// <summary>
        /// Accepts any input; no control on this page is checked before saving.
        /// </summary>
        public bool ValidateUI()
        {
            return true;
        }

        /// <summary>
        /// Always reports success; grants are stored as the raw comma-separated text without being
        /// parsed.
        /// </summary>
        public bool SaveUI()
        {
            IS3StorageAndEncryption task = InnerTask;
            task.EncryptionMode = GetSelectedEncryptionMethod();
            task.StorageClass = GetSelectedStorageClass();
            task.Permission = GetSelectedPermissions();
            task.Grants =txtGantList.Text;
            // Writes all four key-source fields whatever the selected access mode, so values of
            // the inactive modes are kept as the selector holds them.
            PopulateEncryptionValueAndSource(task);

            return true;
        }

        private void PopulateEncryptionValueAndSource(IS3StorageAndEncryption task)
        {
            task.EncryptionKeyAccessMode = PathSelection1.SelectedPathAccessMode;
            task.EncryptionKey = PathSelection1.SelectedPathDirectValue;
            task.EncryptionKeyVariable = PathSelection1.SelectedPathVariable;
            task.EncryptionKeyFileConnection = PathSelection1.SelectedPathConnectionId;
        }


        /// <summary>
        /// Unboxes SelectedValue, which relies on LoadUI having filled the combo from this enum;
        /// with nothing selected the null value makes the cast throw.
        /// </summary>
        private AmazonStorageEncryptionMode GetSelectedEncryptionMethod()
        {
            return (AmazonStorageEncryptionMode)cmbEncryption.SelectedValue;
        }
        private AmazonStorageClass GetSelectedStorageClass()
        {
            return (AmazonStorageClass)cmbStorageClass.SelectedValue;
        }
        private AmazonStoragePermission GetSelectedPermissions()
        {
            return (AmazonStoragePermission)cmbBasicPermissions.SelectedValue;
        }

        public bool LoadUI()
        {
            _loadingUI = true;

            IS3StorageAndEncryption task = InnerTask;

            // The selector's browse button opens a local-file dialog seeded with the current
            // direct value.
            PathSelection1.SetBrowseDialog(
               false,
               delegate
               {
                   return new TelriTor.Common.UI.Controls.BrowseFormInputArg(PathSelection1.SelectedPathDirectValue);
               },
               PowerPackBrowseDialogFactory.CreateBrowseDialog(BrowseDialogType.LocalFile),
               false,
               false
              );


            // Each combo gets the members of its enum and preselects the task's stored value.
            UIHelper.LoadComboFromEnum<AmazonStorageEncryptionMode>(cmbEncryption, task.EncryptionMode, -1);
            UIHelper.LoadComboFromEnum<AmazonStorageClass>(cmbStorageClass, task.StorageClass, -1);
            UIHelper.LoadComboFromEnum<AmazonStoragePermission>(cmbBasicPermissions, task.Permission, -1);
            txtGantList.Text = task.Grants;

            PopulateEncryptionFields(task);
            
            FillEncryptionView();

            // Cleared only after the combos are filled, so their selection changes above do not
            // reach the encryption handler.
            _loadingUI = false;
            return true;
        }


        private void PopulateEncryptionFields(IS3StorageAndEncryption task)
        {
            // Hands the selector the task's stored mode, variable, connection and key property,
            // plus the page's variables and connections so it can list them, with file-system
            // autocomplete for the direct value.
            PathSelection1.PopulateData(task.EncryptionKeyAccessMode, false, true, true, true, false, false, false, Variables, Connections, false, "File Path", task.EncryptionKeyVariable, task.EncryptionKeyFileConnection, task.GetEncryptionKeyProperty(), string.Empty, false, OverwriteAction.Ask, false, typeof(string), VariableService, ConnectionService, Task, AutoCompleteSource.FileSystem, "fEncKey",false,true, null, false, FileOverwriteAction.DeleteFileBeforeSaving, true);
        }

        private void FillEncryptionView()
        {
            // The key group served the two key modes that the task has no counterpart for; no mode
            // of the task takes a key of its own (server-side encryption uses the service's), so
            // it stays hidden.
            gbEncryptiondata.Visible = false;
        }

        /// <summary>
        /// Shows the three grant forms (id, uri, emailAddress); display errors are swallowed.
        /// </summary>
        private void lnlPermissionHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                UIHelper.ShowInformation("Format : \n\n permission=id=ID (Grant user with this ID with give permissons)\n	uri=URI  (Grant users in this URI with give permissons)\n permission=emailAddress=EMAIL (Grant user with this Email Address with give permissons)", null);
            }
            catch (Exception)
            {
                //ignore error
            }
        }

        private void cmbEncryption_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loadingUI) return;

            try
            {
                FillEncryptionView();
            }
            catch (Exception)
            {
                //ignore error
            }
        }

        private void btnCreateNewKey_Click(object sender, EventArgs e)
        {
            try
            {
                // The length is fixed at 256 bits here, not read from nudKeyLength; the key is
                // used only if the user closes the read-only view with OK.
                string newGuid = CryptUtil.CreateAESEncryptionKey("", 256, true);
                if (UIHelper.ShowTextReadOnly(newGuid, "New Encryptio Key", "SHA HASH (256 bit HEX) Generated...", false, this) == DialogResult.OK)
                {
                    // In Variable and Connection modes nothing is written unless a target is
                    // selected and the user answers Yes; No or Cancel leaves it unchanged.
                    switch (PathSelection1.SelectedPathAccessMode)
                    {
                        case ValueAccessMode.DirectValue:
                            PathSelection1.SetSelectedPathDirectValue(newGuid);
                            break;
                        case ValueAccessMode.Variable:
                            if (!String.IsNullOrEmpty(PathSelection1.SelectedPathVariable))
                            {
                                if (MessageBox.Show("Do you want to copy New Key to Selected Variable [" + PathSelection1.SelectedPathVariable + "] ?", "Need Confirmation", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    WriteVariable(PathSelection1.SelectedPathVariable, newGuid);
                                    MessageBox.Show("New Key copied to variable [" + PathSelection1.SelectedPathVariable, "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                            }
                            break;
                        case ValueAccessMode.Connection:
                            if (!String.IsNullOrEmpty(PathSelection1.SelectedPathConnectionId))
                            {
                                if (MessageBox.Show("Do you want to copy New Key to Selected Connection ?", "Need Confirmation", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    // The connection's connection string is used as a file path,
                                    // and the key is written into that file.
                                    ConnectionManager selectedcon = Connections[PathSelection1.SelectedPathConnectionId];
                                    FileHelper.WriteToFile(selectedcon.ConnectionString, newGuid, null, false, false);
                                    var dr = MessageBox.Show("New key copied to connection path [" + selectedcon.ConnectionString, "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                                }
                            }
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure while generating, confirming or writing the key is shown to the user
                // instead of propagating.
                UIHelper.ShowException(ex, this);
            }
        }
    }
}
