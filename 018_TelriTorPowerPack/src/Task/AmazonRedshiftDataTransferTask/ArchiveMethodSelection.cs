/*
 * Edits an ArchiveSetting. A drop-down picks the archive method, and a path box with its label
 * appears only for MoveToFolder. LoadData must run before SaveData, because it stores the settings
 * object that SaveData writes back into. The loadingInProgress flag keeps the selection handler
 * quiet while the combo is filled in code.
 */
using System;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;
using TelriTor.Common;
using TelriTor.Common.UI;
using A;

namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    public partial class ArchiveMethodSelection : UserControl
    {
        ArchiveSetting args;
        bool loadingInProgress;

        public ArchiveMethodSelection()
        {
            // Raised during construction, so any selection event caused by setup is ignored.
            loadingInProgress = true;
            InitializeComponent();
           AddEvents();
            loadingInProgress = false;
        }

        private void AddEvents()
        {
            cboArchiveMethod.SelectedIndexChanged += new EventHandler(cboArchiveMethod_SelectedIndexChanged);
            
        }

        void cboArchiveMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loadingInProgress) return;
            // Any exception from the visibility update is discarded inside the event handler.
            try
            {
                ControlVisibility();
            }
            catch (Exception)
            {
                
            }
        }

        ArchiveMethod cboArchiveMethodValue { get { return (ArchiveMethod)cboArchiveMethod.SelectedValue; } } 
        public string FolderPath { get { return ailtxbHF.Text; } set { ailtxbHF.Text = value; } }


        void ControlVisibility()
        {
            // Any method other than MoveToFolder hides both folder controls, but their text is
            // kept.
            ailtxbHF.Visible = cboArchiveMethodValue == ArchiveMethod.MoveToFolder;
            lblHFDestArchiveFolder.Visible = cboArchiveMethodValue == ArchiveMethod.MoveToFolder;
        }
        
        public void LoadData(ArchiveSetting args, BrowseDialogType dlgType, Func<BrowseFormInputArg> browseAction)
        {

            loadingInProgress = true;
            try
            {
                this.args = args;

                UIHelper.LoadComboFromEnum(cboArchiveMethod, args.Method);

                ailtxbHF.InitBrowseButton(dlgType, browseAction);
                ailtxbHF.Text = args.FolderPath;
                // Called directly because the handler is muted while loading.
                ControlVisibility();
            }
            finally
            {
                // Cleared even if loading throws; otherwise later selections would never update
                // visibility.
                loadingInProgress = false;
            }
        }

        public void SaveData()
        {
            // Writes into the object given to LoadData, so calling this first fails on a null
            // reference. The folder path is saved even when hidden.
            args.Method = (ArchiveMethod)cboArchiveMethod.SelectedValue;
            args.FolderPath = ailtxbHF.Text;
        }

        public void ValidateData()
        {
        }
    }
}
