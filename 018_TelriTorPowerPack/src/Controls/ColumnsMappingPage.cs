/*
 * Lets the user map SSIS input columns to the component's external (target) columns in a grid, and
 * writes the chosen mappings back to the component metadata. LoadUI must run first, because it
 * creates the ComponentInfo that every later step reads and fills. ShowingPage calls
 * DoPopulateGrid, which skips work when the grid is already filled and not dirty. Otherwise it
 * tries the host's PopulateExternalColumns callback and falls back to binding the stored metadata
 * into the grid. SaveUI repopulates an empty or dirty grid, asks for confirmation when nothing is
 * mapped, then saves the mappings and can resync the error output. ColumnsMappingPageArgs carries
 * the host's callbacks and switches, and the host owns the dirty flag through the get and set
 * delegates it passes in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.UI.Dialogs;
using TelriTor.Common.UI.Controls;

namespace TelriTor.PowerPack.Controls
{
    public class ColumnsMappingPage : BaseComponentPage, IDTSPersistSupport
    {
        /// <summary>
        /// Shared column lists (available, used and external) that the grid binding, the populate
        /// callback and the save all read or fill. LoadUI replaces it with a fresh instance each
        /// time it runs.
        /// </summary>
        ComponentInfo inf;
        /// <summary>
        /// Assigned once in the constructor and checked for null there, so later members use it
        /// without a check.
        /// </summary>
        ColumnsMappingPageArgs args;
        bool _loading;
        /// <summary>
        /// Set only after DoPopulateGrid has bound the grid. From then on IsColumnMapped reads the
        /// grid instead of the saved SSIS input.
        /// </summary>
        bool metaDataLoaded;
        bool showIdentityColumn;
        void _on_initiatize()
        {
            // When the host callback returns true it has handled the change itself, and the page
            // is not marked dirty. A null callback or a false result falls through to the dirty
            // marking.
            columnMappingControl.DataChanged += (s, e) => { if (args.OnDataChangedFunction != null && args.OnDataChangedFunction()) return; DirtyMarkIfNotLoading(); };
        }

        public ColumnsMappingPage(TelriTor.PowerPack.Common.UIBase ui, ColumnsMappingPageArgs args, string title = "Mappings") : base(ui, title)
        {
            InitializeComponent();
            AssertHelper.AssertNullArgument(args, "args");
            this.args = args;
            // Must follow InitializeComponent, because the handler is attached to
            // columnMappingControl, which InitializeComponent creates.
            _on_initiatize();
        }

        public override void Initialize(TelriTor.PowerPack.Common.UIBase ui, TelriTor.PowerPack.Common.BaseForm baseForm)
        {
            base.Initialize(ui, baseForm);
        }

        public bool ValidateUI()
        {
            return true;
        }

        private void BindColumnsToGrid(bool userMarkedDirty = false)
        {
            // Without args the grid shows the key column and hides the exclude-from-row-compare
            // column.
            bool showKeyCol = true; bool showExRowCmp = false; if (args != null) { showKeyCol = args.ShowKeyColumn; showExRowCmp = args.ShowExcludeFromRowCompare; }
            ColumnMappingHelper.LoadColumns(Metadata, columnMappingControl, inf.AvailableInputColumns, inf.ExternalColumns, inf.InputColumns, showKeyCol, showExRowCmp);
            // With no input columns in use yet, the grid is auto-mapped so a new component starts
            // with a first guess.
            if (inf.InputColumns == null || inf.InputColumns.Count == 0) columnMappingControl.AutoMap();
        }

        public bool IsColumnMapped(string tgtColName, string readAs)
        {
            // Once the grid is bound, unsaved grid edits count as mapped.
            if (metaDataLoaded) return columnMappingControl.IsColumnMapped(tgtColName, readAs);
            var input = GetInput();
            if (input == null) return false;
            if (input.InputColumnCollection.Count <= 0) return false;
            foreach (IDTSInputColumn100 column in input.InputColumnCollection)
            {
                // An ExternalMetadataColumnID of 0 means the input column is linked to no external
                // column, so it can't match.
                if (column.ExternalMetadataColumnID != 0)
                {
                    var c = column.ToDbColumnInfo(input);
                    // Matches either the target name or the readAs alias, and an empty readAs is
                    // ignored. For example, ("Id", "CustId") matches an external column named
                    // "CustId".
                    if (c.ExternalColumnName == tgtColName || (!string.IsNullOrEmpty(readAs) && c.ExternalColumnName == readAs)) return true;
                }
            }
            return false;
        }

        private void DoPopulateGrid()
        {
            // A clean page whose external columns are already loaded returns early, unless
            // ForceLoad is set, so revisiting the page keeps the grid as it is.
            if (args.GetDirtyFlag() == false)
            {
                if (inf != null)
                    if (inf.ForceLoad == false && inf.ExternalColumns != null)
                        if (inf.ExternalColumns.Count != 0) return;
            }

            if (args.PopulateExternalColumns != null)  //Populate connection sample columns in empty grid
            {
                try
                {
                    // A true result means the callback filled the grid. The method then returns
                    // without setting metaDataLoaded or clearing the dirty flag.
                    if (PopulateExternalColumns())
                    {
                        return;
                    }

                }
                catch (Exception ex)
                {
                    // The error is only shown, and the grid is still bound from the stored
                    // metadata below.
                    base.ShowException(ex);//Just show exception and Populate As MetaData mode
                }
            }

            BindColumnsToGrid();
            metaDataLoaded = true;
            // Clearing the host's dirty flag makes the next ShowingPage take the early return.
            args.SetDirtyFlag(false);
        }

        public bool LoadUI()
        {
            _loading = true;
            try
            {
                // The previous column lists are discarded, so a reload starts from the component
                // metadata again.
                inf = new ComponentInfo();
                inf.ExternalMetaForInputMode = true;

                // The add-new-column hint shows only when the host allows new columns.
                lblAddNewColInfo.Visible = args.SupportAddNewColumn;
                return true;
            }
            finally { _loading = false; }
        }

        public bool SaveUI()
        {
            IDTSInput100 input = GetInput();

            try
            {
                // A failure while clearing the grid filter is swallowed so that saving still goes
                // on.
                columnMappingControl.ResetFilter();
            }
            catch (Exception) { }

            if (inf.ExternalColumns == null || inf.ExternalColumns.Count == 0)  //grid is empty
            {
                // The scan options dialog is offered only when the input has no columns yet. If
                // the user cancels it, SaveUI returns false and nothing is saved.
                if (input.InputColumnCollection.Count <= 0)
                {
                    if (!ShowScanOptionsDialogIfRequired())
                    { return false; }
                }

                // When the callback fills the grid, SaveUI reports success without writing
                // mappings.
                if (PopulateExternalColumns()) return true;

                BindColumnsToGrid(true);
            }
            else if (columnMappingControl.Rows == 0 || args.GetDirtyFlag() == true)
            {
                if (input.InputColumnCollection.Count <= 0)
                {
                    if (!ShowScanOptionsDialogIfRequired())
                    { return false; }
                }

                if (PopulateExternalColumns()) return true;

                BindColumnsToGrid(true);
            }

            var selectedCols = columnMappingControl.GetSelectedInputColumns();
            if (selectedCols == null || selectedCols.Count == 0)
            {
                // The warning appears only when there are target columns that could have been
                // mapped. Answering no aborts the save.
                if (inf.ExternalColumns.Count > 0)
                {
                    if (!UIHelper.ShowYesNoWarning("You have not mapped any column to your target. Do you really want to save?"))
                        return false;
                }
            }

            List<TelriTor.Common.Data.IColumnMappingInfo> mappings = columnMappingControl.GetMappings(false);
            SaveMappings(mappings);

            // Runs after the mappings are written, so it sees the new input columns.
            if (args.SyncErrorOutOnSave)
                SetErrorOutput();

            return true;
        }

        private void SaveMappings(List<IColumnMappingInfo> inputCols, bool setMetaDataOnly = false)
        {
            // The design-time instance is created on first use and reused by later saves.
            if (DesigntimeComponent == null) DesigntimeComponent = base.Metadata.Instantiate();

            // A null list means the current grid mappings are saved.
            if (inputCols == null) inputCols = columnMappingControl.GetMappings(false);

            SsisHelper.SaveMappings(base.Metadata, inputCols, setMetaDataOnly, DesigntimeComponent);
        }

        private bool PopulateExternalColumns()
        {
            // Loads the metadata lists first, so inf is filled even if the callback below fails or
            // declines.
            PopulateMetaDataInfoInofflineMode();
            // Spinner range is 1 to 1,000,000 rows, with 300 as the default.
            inf.MaxScanLimit = (int)spnScanLimit.Value;

            if (inf.ExternalColumns == null) inf.ExternalColumns = new List<IColumnInfo>();
            try
            {

                UIHelper.ShowLoading();
                try
                {

                    if (args.PopulateExternalColumns != null && args.PopulateExternalColumns(inf))
                    {
                        return true;
                    }

                }
                catch (OutOfMemoryException)
                {
                    // If the user accepts, the scan is retried at 5 rows. The retry's result is
                    // not returned, so the method ends with false and the caller binds the grid.
                    // If the user declines, the exception is rethrown, and the loading indicator
                    // is still hidden by the finally block.
                    if (UIHelper.ShowWarning("Process is your buffer is used up. SSIS is attempting to allocate 500MB of RAM on your server, but there is insufficient memory installed. Please reduce the number of rows to test in your query  OR  change your query to avoid HEX, GUID or LOB values Would you like to reduce the number of rows (less than 5) you are sampling for meta-data."))
                    {
                        spnScanLimit.Value = 5;
                        inf.MaxScanLimit = 5;
                        args.PopulateExternalColumns(inf);
                    }
                    else throw;
                }
            }
            finally { UIHelper.HideLoading(); }
            return false;
        }

        void PopulateMetaDataInfoInofflineMode()
        {
            // Guards the offline load so it runs only once unless something resets MetaDataLoaded.
            if (MetaDataLoaded) return;

            bool showKeyCol = true; bool showExRowCmp = false; if (args != null) { showKeyCol = args.ShowKeyColumn; showExRowCmp = args.ShowExcludeFromRowCompare; }
            ColumnMappingHelper.LoadColumns(Metadata, columnMappingControl, null, false, showKeyCol, showExRowCmp);
            PopulateInputMetadataOffline(inf);
        }

        public void PopulateInputMetadataOffline(ComponentInfo info, bool force = false)
        {
            // force reloads the lists even when they were already loaded.
            if (MetaDataLoaded)
                if (!force) return;


            // Columns the input already uses, the external columns, and all upstream virtual
            // columns offered for mapping.
            info.InputColumns = Metadata.GetUsedInputColumns();
            info.ExternalColumns = Metadata.GetInputExternalColumns(false);
            info.AvailableInputColumns = Metadata.GetVirtualInputColumns();

            MetaDataLoaded = true;
            
        }

        public override void ShowingPage()
        {
            base.ShowingPage();
            // Runs on every display, and DoPopulateGrid decides whether anything reloads.
            DoPopulateGrid();
        }
        public override void LeavingPage()
        {
            base.LeavingPage();
        }

        private void btnGoAndFetch_Click(object sender, EventArgs e)
        {
            // A cancelled scan dialog leaves the grid untouched.
            if (!ShowScanOptionsDialogIfRequired()) return;

            try
            {
                // ForceLoad together with the null external list defeats both early-return checks
                // in DoPopulateGrid. The finally block resets ForceLoad even when population
                // throws.
                inf.ForceLoad = true;
                inf.ExternalColumns = null;
                DoPopulateGrid();
            }
            catch (Exception ex)
            { UIHelper.ShowException(ex, this); }
            finally
            {
                inf.ForceLoad = false;
            }
        }

        bool ShowScanOptionsDialogIfRequired()
        {

            try
            {
                if (UIInst.HasScanOptions)
                {
                    // Silent scanning skips the dialog and proceeds.
                    if (UIInst.ScanOptions.SilentScan == true) return true;

                    ScanOptionsForm f = new ScanOptionsForm();
                    f.LoadUI(UIInst.ScanOptions);
                    // Any result other than OK cancels. An exception is shown and treated as
                    // proceed, so the method then returns true.
                    if (f.ShowDialog(this) != DialogResult.OK) return false;
                }
            }
            catch (Exception ex)
            { UIHelper.ShowException(ex, this); }

            return true;
        }

        public bool ShowIdentityColumn { get { return showIdentityColumn; } set { showIdentityColumn = value; } }

        private void btnShowHideAdn_Click(object sender, EventArgs e)
        {
            try
            {
                // Toggles the extended columns to the opposite of their current visibility and
                // passes the identity-column setting through.
                columnMappingControl.ShowHideExtendedInfo(!columnMappingControl.ShowExtendedInfo, ShowIdentityColumn);
            }
            catch (Exception ex)
            { UIHelper.ShowException(ex, this); }
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnGoAndFetch;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown spnScanLimit;
        private System.Windows.Forms.Label lblAddNewColInfo;
        private ColumnMappingControl columnMappingControl;
        private System.Windows.Forms.Button btnShowHideAdn;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnsMappingPage));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnShowHideAdn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.spnScanLimit = new System.Windows.Forms.NumericUpDown();
            this.btnGoAndFetch = new System.Windows.Forms.Button();
            this.lblAddNewColInfo = new System.Windows.Forms.Label();
            this.columnMappingControl = new ColumnMappingControl();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnScanLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnShowHideAdn);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.spnScanLimit);
            this.panel1.Controls.Add(this.btnGoAndFetch);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 421);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(852, 28);
            this.panel1.TabIndex = 1;
            // 
            // btnShowHideAdn
            // 
            this.btnShowHideAdn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnShowHideAdn.Location = new System.Drawing.Point(3, 3);
            this.btnShowHideAdn.Name = "btnShowHideAdn";
            this.btnShowHideAdn.Size = new System.Drawing.Size(209, 23);
            this.btnShowHideAdn.TabIndex = 3;
            this.btnShowHideAdn.Text = "Show / Hide Extended Info";
            this.btnShowHideAdn.UseVisualStyleBackColor = true;
            this.btnShowHideAdn.Click += new System.EventHandler(this.btnShowHideAdn_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(456, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(184, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Rows to scan for metadata:";
            // 
            // spnScanLimit
            // 
            this.spnScanLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.spnScanLimit.Location = new System.Drawing.Point(654, 5);
            this.spnScanLimit.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.spnScanLimit.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.spnScanLimit.Name = "spnScanLimit";
            this.spnScanLimit.Size = new System.Drawing.Size(61, 20);
            this.spnScanLimit.TabIndex = 1;
            this.spnScanLimit.Value = new decimal(new int[] { 300, 0, 0, 0 });
            // 
            // btnGoAndFetch
            // 
            this.btnGoAndFetch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGoAndFetch.Location = new System.Drawing.Point(737, 3);
            this.btnGoAndFetch.Name = "btnGoAndFetch";
            this.btnGoAndFetch.Size = new System.Drawing.Size(112, 23);
            this.btnGoAndFetch.TabIndex = 0;
            this.btnGoAndFetch.Text = "Refresh Columns";
            this.btnGoAndFetch.UseVisualStyleBackColor = true;
            this.btnGoAndFetch.Click += new System.EventHandler(this.btnGoAndFetch_Click);
            // 
            // lblAddNewColInfo
            // 
            this.lblAddNewColInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblAddNewColInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAddNewColInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblAddNewColInfo.Location = new System.Drawing.Point(0, 385);
            this.lblAddNewColInfo.Name = "lblAddNewColInfo";
            this.lblAddNewColInfo.Padding = new System.Windows.Forms.Padding(3);
            this.lblAddNewColInfo.Size = new System.Drawing.Size(852, 36);
            this.lblAddNewColInfo.TabIndex = 2;
            this.lblAddNewColInfo.Text = resources.GetString("lblAddNewColInfo.Text");
            this.lblAddNewColInfo.Visible = false;
            // 
            // columnMappingControl
            // 
            this.columnMappingControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.columnMappingControl.Location = new System.Drawing.Point(0, 0);
            this.columnMappingControl.Name = "columnMappingControl";
            this.columnMappingControl.Size = new System.Drawing.Size(852, 385);
            this.columnMappingControl.TabIndex = 3;
            // 
            // ColumnsMappingPage
            // 
            this.Controls.Add(this.columnMappingControl);
            this.Controls.Add(this.lblAddNewColInfo);
            this.Controls.Add(this.panel1);
            this.Name = "ColumnsMappingPage";
            this.Size = new System.Drawing.Size(852, 449);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnScanLimit)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }


    /// <summary>
    /// Host-supplied callbacks and display switches for ColumnsMappingPage. The dirty flag lives in
    /// the host and is reached only through the two delegates.
    /// </summary>
    public class ColumnsMappingPageArgs
    {
        public Func<bool> OnDataChangedFunction = null;
        /// <summary>
        /// Returns true when it filled the grid itself, which stops the page from binding its own
        /// metadata.
        /// </summary>
        public Func<ComponentInfo, bool> PopulateExternalColumns = null;
        public Action<ComponentInfo> PopulateOutputColumns = null;
        /// <summary>
        /// When true, SaveUI calls SetErrorOutput after saving the mappings.
        /// </summary>
        public bool SyncErrorOutOnSave = true;
        public bool ShowKeyColumn = true;
        public bool SupportAddNewColumn = false;
        public bool SupportMetadataLock = true;
        public Action<bool> SetDirtyFlag;
        public Func<bool> GetDirtyFlag;
        public bool ShowExcludeFromRowCompare;

        /// <summary>
        /// Both delegates are called without null checks in DoPopulateGrid and SaveUI, so both must
        /// be given.
        /// </summary>
        public ColumnsMappingPageArgs(Func<bool> fGetDirtyFlag, Action<bool> fSetDirtyFlag)
        {
            GetDirtyFlag = fGetDirtyFlag;
            SetDirtyFlag = fSetDirtyFlag;

        }
    }
}
