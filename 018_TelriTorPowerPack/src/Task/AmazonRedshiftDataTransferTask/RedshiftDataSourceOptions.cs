/*
 * Edits one side of a Redshift transfer, either the source or the destination, inside a user
 * control. LoadData copies settings from a RedshiftTransferArgs into the controls, using the
 * forSrc flag to pick between Source* and Target* properties. SaveData writes the control values
 * back into that same args object. The args flags decide whether the file panel or the database
 * panel is shown and whether the staging connection is shown. Change handlers call RefreshGuiState
 * to update visibility and enabled state, and they do nothing while _isLoading is set. SaveData
 * and the table loaders read _args and _ui, so LoadData must run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Redshift;
using TelriTor.AWS.Storage;
using TelriTor.AWS.UI;
using TelriTor.Common;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Dialogs;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.Controls;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;
using UserControl = System.Windows.Forms.UserControl;
using UIHelper = TelriTor.Common.UI.UIHelper;

namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    public partial class RedshiftDataSourceOptions : UserControl
    {
        /// <summary>
        /// Starts true so that events raised during the constructor are ignored. LoadData sets it
        /// again while it fills the controls, so those programmatic value changes do not run the
        /// refresh handlers.
        /// </summary>
        bool _isLoading = true;
        /// <summary>
        /// Invoked at the end of every RefreshGuiState call, if set, so the host can react to
        /// visibility changes.
        /// </summary>
        public Action ParentRefreshAction;
        UIBase _ui;
        RedshiftTransferArgs _args;
        RedshiftDataTransferEndPointType _endPointType;
        /// <summary>
        /// Chooses which half of _args is read and written: the Source* properties when true, the
        /// Target* properties when false.
        /// </summary>
        bool forSrc;
        private bool _showStage;
        /// <summary>
        /// Comes from IsSourceFile or IsTargetFile. _showDbConnection is always set to its inverse,
        /// and _showStage comes from IsSourceRedshift or IsTargetRedshift.
        /// </summary>
        private bool _fileMode;
        private bool _showDbConnection;
        const string CreateNewItemName = "<Create New Table>";

        /// <summary>
        /// Needed only on the destination side. GetDestCreateTable calls it to fill source details
        /// into _args and throws if it is null.
        /// </summary>
        public Action<RedshiftTransferArgs> ProvideSourceInfo;
        public Action<RedshiftTransferArgs> ProvideTargetInfo;

        public RedshiftDataSourceOptions()
        {
            InitializeComponent();
            AttachEvents();
            _isLoading = false;
        }

        private void AttachEvents()
        {
            cbxSourceConnection.SelectedIndexChanged += cbxSrcConnection_SelectedIndexChanged;
            cbxStageConnection.SelectedIndexChanged += cbxStageConnection_SelectedIndexChanged;
        }

        /// <summary>
        /// On the destination side, the parent first copies source settings into _args so that
        /// BuildCreateTableScript sees them. On the source side, _args is used as it is.
        /// Tgt_ActionGetInputArg calls this with an empty table name.
        /// </summary>
        string GetDestCreateTable(string tableName)
        {
            if (forSrc == false)
            {
                if (ProvideSourceInfo == null) throw new Exception("ProvideSourceInfo must be set");

                ProvideSourceInfo(_args);
            }

            return RedshiftTransferManager.BuildCreateTableScript(_args, tableName);
        }
        string GetSrcSqlHint()
        {
            return "";
        }

        IDbConnection GetActiveConnection()
        {
            return cbxSourceConnection.GetActiveConnection();
        }

        /// <summary>
        /// The same cbxSourceConnection picker supplies the connection id for either side. The
        /// editor text goes into both SourceQuery and SourceQueryOriginal. The compressed and
        /// subfolder flags are saved only on the source side. The stage connection and stage path
        /// are saved even when _showStage is false. The last four values are written whatever
        /// forSrc is.
        /// </summary>
        public void SaveData()
        {
            if (_showDbConnection)
            {
                if (forSrc)
                    _args.SourceConnectionId = cbxSourceConnection.SelectedConnectionId;
                else
                    _args.TargetConnectionId = cbxSourceConnection.SelectedConnectionId;

                if (forSrc)
                {
                    _args.SourceQuery = srcSqlEditor.Text;
                    _args.SourceQueryOriginal = srcSqlEditor.Text;
                }
                else
                {
                    _args.TargetTable = cbxtgtTable.Text;
                }
            }

            if (_fileMode)
            {
                if (forSrc)
                    _args.SourcePath = txtSrcPath.Text;
                else
                    _args.TargetPath = txtSrcPath.Text;

                if (forSrc) _args.IsSourceFilesCompressed = chkAlreadyCompressed.Checked;
                if (forSrc) _args.IncludeFilesFromSubFolders = chkSubFolder.Checked;
            }

            if(forSrc)
                _args.SourceStageConnectionId = cbxStageConnection.SelectedConnectionId;
            else
                _args.TargetStageConnectionId = cbxStageConnection.SelectedConnectionId;

            if (forSrc)
                _args.SourceStagePath = txtStageDir.Text;
            else
                _args.TargetStagePath = txtStageDir.Text;

            _args.TargetColumns = txtColumns.Text;
            _args.TruncateTargetBeforeLoad = chkTruncTgt.Checked;
            _args.DoNotUseTransactionForTruncate = chkIgnoreOnError.Checked;
            _args.CreateMissingTable = chkCreateTgtTable.Checked;
        }

        public string SchemaName => txtDestSchemaName.Text;

        /// <summary>
        /// Always returns true; no field is checked.
        /// </summary>
        public bool ValidateData()
        {
            return true;
        }

        /// <summary>
        /// The mode flags are computed first because AttachBrowseDialogs and RefreshGuiState depend
        /// on them. For example, forSrc true with IsSourceFile true and IsSourceRedshift false
        /// gives _fileMode true and _showStage false, so panFile is shown, panDb is hidden and the
        /// stage connection row is hidden.
        /// </summary>
        public void LoadData(UIBase ui, RedshiftTransferArgs args, bool forSrc)
        {
            _isLoading = true;
            try
            {
                this.forSrc = forSrc;
                _ui = ui;
                _args = args;

                _fileMode = forSrc ? args.IsSourceFile : args.IsTargetFile;
                _showDbConnection = !_fileMode;
                _showStage = forSrc ? args.IsSourceRedshift : args.IsTargetRedshift;

                _endPointType = forSrc ? args.SourceType : args.TargetType;

                cbxtgtTable.ShowCreateNew = true;

                cbxtgtTable.BrowseDialog = PowerPackBrowseDialogFactory.CreateBrowseDialog(BrowseDialogType.RedshiftTable);
                cbxtgtTable.ActionGetInputArg = Tgt_ActionGetInputArg;
                // Combo load errors are passed to _ui.SetError. Tgt_ActionCachedLoader supplies
                // the table names, and CreateNewItemName is given as the create-new entry.
                cbxtgtTable.InitLazyCombo(e => { _ui.SetError(e); }, Tgt_ActionCachedLoader, CreateNewItemName, null, null);
                cbxtgtTable.AlwaysWaitForLoad = true;

                srcSqlEditor.LoadPlaceholders(SsisHelper.GetVariablePlaceholders(_ui.Variables, true, null, null), readVariable: SsisHelper.ReadVariableFunction(_ui.Variables), label: "User Variables", imageName: "");
                srcSqlEditor.SetSyntaxForSQL();
                txtStageDir.ValueTextBox.WaterMarkText = "Staging Path";
                // The query and table text are loaded on both sides; RefreshGuiState later shows
                // only the panel that applies.
                srcSqlEditor.Text=args.SourceQuery;

                cbxtgtTable.Text = args.TargetTable;
                chkAlreadyCompressed.Checked = args.IsSourceFilesCompressed;

                //Connection manager 
                string src = "";
                string dst = "Source Or Destination Table";

                // Only the source connection label depends on _showStage. The stage picker always
                // uses the fixed dst label.
                if (_showStage)
                    src = "Source File/Folder Connection";
                else
                    src = "Source Connection";
                string connId = forSrc ? args.SourceConnectionId : args.TargetConnectionId;
                string stageConnId = forSrc ? args.SourceStageConnectionId : args.TargetStageConnectionId;

                cbxSourceConnection.LoadConnections(src, ui.ConnectionService, ui.Connections, connId, true, true, "", "", "");
                cbxStageConnection.LoadConnections(dst, ui.ConnectionService, ui.Connections, stageConnId, true, true, "", "", "");


                if (_fileMode)
                {
                    if (forSrc)
                        txtSrcPath.Text = _args.SourcePath;
                    else
                        txtSrcPath.Text = _args.TargetPath;

                    // Repeats the assignment made above, but only on the source side in file mode,
                    // together with the subfolder flag.
                    if (forSrc) chkAlreadyCompressed.Checked = _args.IsSourceFilesCompressed;
                    if (forSrc) chkSubFolder.Checked = _args.IncludeFilesFromSubFolders;
                }

                if(forSrc)
                    txtStageDir.Text = _args.SourceStagePath;
                else
                    txtStageDir.Text = _args.TargetStagePath;
                txtColumns.Text = _args.TargetColumns;

                chkTruncTgt.Checked = _args.TruncateTargetBeforeLoad;
                chkIgnoreOnError.Checked = _args.DoNotUseTransactionForTruncate;
                chkCreateTgtTable.Checked = _args.CreateMissingTable;


                AttachBrowseDialogs();
                RefreshGuiState();
            }
            finally
            {
                // Clears the flag even if loading throws, so the change handlers are not left
                // disabled.
                _isLoading = false;
            }
        }

        public bool AlreadyCompressed => chkAlreadyCompressed.Checked;

        public Microsoft.SqlServer.Dts.Runtime.ConnectionManager SelectedDataConnectionManager => cbxSourceConnection.SelectedConnectionManager;
        public Microsoft.SqlServer.Dts.Runtime.ConnectionManager SelectedStageConnectionManager => cbxStageConnection.SelectedConnectionManager;

        /// <summary>
        /// Reads the selected connection manager and SchemaName through UIHelper.GetThreadSafeProp.
        /// It gets the provider's quote characters and schema separator for the active source
        /// connection, then lists tables using the schema typed in txtDestSchemaName.
        /// </summary>
        private IEnumerable<string> Tgt_ActionCachedLoader()
        {
            var connectionManager = UIHelper.GetThreadSafeProp(cbxSourceConnection, () => cbxSourceConnection.SelectedConnectionManager);

            var conn = cbxSourceConnection.GetActiveConnection();
            String _openQuote = "";
            String _closeQuote = "";
            String _schemaSeparator = "";
            DataHelper.GetProviderLiterals(connectionManager.CreationName, connectionManager.ConnectionString, conn, ref _openQuote, ref _closeQuote, ref _schemaSeparator);
            var di = SqlServerUtils.GetDatabaseTables(conn, "", "", _openQuote, _closeQuote, "", UIHelper.GetThreadSafeProp(this, () => SchemaName), removeEmptyEntries: false, requestFullDetails: false, tableOrderByClause: "", includeDotWithSch: "");

            return di;
        }



        /// <summary>
        /// Bundles the active source connection, an empty hint and a create-table script for a
        /// blank table name into the browse dialog argument. On the destination side, building the
        /// script calls ProvideSourceInfo.
        /// </summary>
        private BrowseFormInputArg Tgt_ActionGetInputArg()
        {
            BrowseFormInputArgRunScript arg = new BrowseFormInputArgRunScript(
                GetActiveConnection(),
                "RunScript",
                "Get Table List",
                GetSrcSqlHint(),
                GetDestCreateTable("")
                , null, true, true);

            return arg;
        }

        /// <summary>
        /// txtStageDir can receive more than one attachment; the AmazonStorage one, when _showStage
        /// is true, always comes last. For example, file mode with staging attaches File to
        /// txtSrcPath, then Folder and AmazonStorage to txtStageDir. A database endpoint without
        /// staging attaches only Folder.
        /// </summary>
        private void AttachBrowseDialogs()
        {
            if (_showDbConnection)
            {
                if (!_showStage)
                    BrowseDialogHelper.AttachBrowseDialog(txtStageDir, BrowseDialogType.Folder, null);
            }

            if (_fileMode)
            {
                BrowseDialogHelper.AttachBrowseDialog(txtSrcPath, BrowseDialogType.File, null);
                BrowseDialogHelper.AttachBrowseDialog(txtStageDir, BrowseDialogType.Folder, null);
            }

            if (_showStage)
                BrowseDialogHelper.AttachBrowseDialog(txtStageDir, BrowseDialogType.AmazonStorage, () => new BrowseFormInputArgAmazon(GetStorageConnection(), txtStageDir.Text));
        }

        /// <summary>
        /// panSource and panTarget share the same location, so exactly one of them is visible at a
        /// time. The database details stay disabled until the source picker holds a valid
        /// selection, and with staging the stage path stays disabled until a valid stage connection
        /// is chosen. The truncate options are hidden on the source side, and chkIgnoreOnError is
        /// enabled only while truncate is checked.
        /// </summary>
        private void RefreshGuiState()
        {
            if (_showDbConnection)
            {
                panTarget.Visible = !forSrc;
                panSource.Visible = forSrc;
                lblSql.Text = forSrc ? "Read SQL" : "";
                panDbDetails.Enabled = cbxSourceConnection.IsSelectionValid;
            }

            panFile.Visible = _fileMode;
            panDb.Visible = !_fileMode;
            panStageConnection.Visible = _showStage;

            if (_showStage)
                panStagePath.Enabled = cbxStageConnection.IsSelectionValid;

            chkTruncTgt.Visible = !forSrc;
            chkIgnoreOnError.Visible = !forSrc;

            chkIgnoreOnError.Enabled = chkTruncTgt.Checked;

            if (ParentRefreshAction != null)
                ParentRefreshAction();
        }

        /// <summary>
        /// Handles chkTruncTgt changes. Any exception from the refresh is caught and discarded.
        /// </summary>
        void RefreshState(object sender, EventArgs e)
        {
            if (_isLoading) return;
            try
            {
                RefreshGuiState();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Handles the refresh button by reloading the table combo; errors are shown to the user
        /// instead of being discarded.
        /// </summary>
        void LoadDbPath(object sender, EventArgs e)
        {
            if (_isLoading) return;

            try
            {
                cbxtgtTable.Reload(false);

            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this, null);
            }
        }

        private void cbxSrcConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            try
            {
                RefreshGuiState();
            }
            catch (Exception)
            {
            }
        }

        private void cbxStageConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            try
            {
                RefreshGuiState();
            }
            catch (Exception)
            {
            }
        }

        private void chkAlreadyCompressed_CheckedChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            try
            {
                RefreshGuiState();
            }
            catch (Exception)
            {
            }
        }

        private void cbxtgtTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
        }

        /// <summary>
        /// Unwraps the stage connection manager's inner object as an Amazon storage manager and
        /// acquires a connection from it. Returns null when staging is not shown.
        /// </summary>
        private AmazonStorageConnection GetStorageConnection()
        {
            if (_showStage)
                return (AmazonStorageConnection)((AmazonStorageConnectionManager)cbxStageConnection.SelectedConnectionManager.InnerObject)
                       .AcquireConnection(null);

            return null;
        }
    }
}
