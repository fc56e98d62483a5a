/*
 * Lets a user pick a CRM table from a lazy-loading combo, then shows its columns as a tree and its
 * metadata object in a property grid. The host must call SetFunctions before LoadUI, because the
 * combo and the tree loading use the stored delegates for the table list, the open connection,
 * error reporting and insert clicks. Picking a table or toggling the full-tree checkbox reloads
 * the tree through LoadTreeView. Text changes only update whether the Refresh button is enabled.
 * _SkipEvent mutes these handlers while LoadUI sets up the combo.
 */
using System;
using System.Windows.Forms;
using TelriTor.Common.UI;

namespace TelriTor.Crm.UI {
    public partial class CrmObjectBrowser : UserControl {
        public CrmObjectBrowser() {
            InitializeComponent();
        }

        /// <summary>
        /// Set only during LoadUI, whose finally block clears it even if setup throws.
        /// </summary>
        bool _SkipEvent=false;
        Func<ICrmConnection> _GetOpenConnection = null;
        Func<object> _GetTables=null;
        Action<string> _SetError = null;
        Action<object,TreeViewEventArgs> _OnInsertClicked =null;

        public void SetFunctions(Func<object> fGetTables, Func<ICrmConnection> fGetOpenConnection, Action<string> fSetError, Action<object,TreeViewEventArgs> fOnInsertClicked)
        {
            _GetTables = fGetTables;
            _GetOpenConnection = fGetOpenConnection;
            // A null error callback falls back to a warning dialog, so _SetError is never null
            // after this call.
            _SetError = fSetError ?? (Action<string>)(x => UIHelper.ShowWarning(x));
            _OnInsertClicked = fOnInsertClicked;
        }

        public bool LoadUI() {
            _SkipEvent = true;
            try
            {
                lzcComboTables.InitLazyCombo(_SetError, _GetTables, CrmConnectionBase.STR_EntityName);
                lzcComboTables.AlwaysWaitForLoad = true;

                RefreshUI();
            }
            finally
            {
                _SkipEvent = false;
            }
            return true;
        }
        public void RefreshUI() {
            // For example, clearing the combo text to "" disables the button.
            btLoad.Enabled = lzcComboTables.Text.Length > 0;
        }

        public void EnableDisableUI(bool connValid) {
            tabControl1.Enabled = connValid;
        }

        public void ResetConnection() {
            lzcComboTables.RemoveItems();
        }

        private void lzcComboTables_ComboTextChanged(object sender, EventArgs e) {
            if (_SkipEvent) {
                return;
            }

            try {
                RefreshUI();
            }
            catch (Exception ex) {
                UIHelper.ShowException(ex, this);
            }
        }

        private void lzcComboTables_SelectedIndexChanged(object sender, EventArgs e) {
            // Empty text names no table, so the current tree and grid stay as they are.
            if (_SkipEvent || string.IsNullOrEmpty(lzcComboTables.Text)) {
                return;
            }

            try {
                LoadTreeView();
                RefreshUI();
            }
            catch (Exception ex) {
                UIHelper.ShowException(ex, this);
            }

        }

        private void cbFullMetadataTree_CheckedChanged(object sender, EventArgs e) {
            if (_SkipEvent) {
                return;
            }

            try {
                LoadTreeView();
            }
            catch (Exception ex) {
                UIHelper.ShowException(ex, this);
            }
        }

        /// <summary>
        /// Does nothing when no insert callback was supplied.
        /// </summary>
        private void itemSelectionTreeView1_InsertClicked(object sender, TreeViewEventArgs e) {            
                _OnInsertClicked?.Invoke(sender, e);
        }

        void LoadTreeView()
        {

            try
                {
                    UIHelper.ShowLoading();

                    object metadataObj;

                    // The checkbox state is passed negated, so the second argument is true when
                    // the full tree is not requested. If SetFunctions was not called, this throws
                    // and the catch below reports it.
                    var lst = _GetOpenConnection().GetObjectMetadataTree(lzcComboTables.Text, !cbFullMetadataTree.Checked,out metadataObj); //NOTE: !checked

                    var tvInfo = itemSelectionTreeView1.TreeViewInfo;
                    // The tree's own property grid is shown only when the full tree is requested.
                    itemSelectionTreeView1.ShowPropertyGrid = cbFullMetadataTree.Checked;
                    itemSelectionTreeView1.ShowHeader = true;
                    itemSelectionTreeView1.HeaderText = "Table Columns";
                    int allCount = 0;
                    itemSelectionTreeView1.LoadHirarchy(lst, tvInfo, ref allCount);
                    pgrdTableMetadata.SelectedObject = metadataObj;
                }
                catch (Exception ex)
                {
                    UIHelper.ShowException(ex, this);
                }

                {
                    // Runs after both success and a handled exception, since the catch above does
                    // not rethrow.
                    UIHelper.HideLoading();
                }
            
        }
    }
}
#pragma warning restore 618
