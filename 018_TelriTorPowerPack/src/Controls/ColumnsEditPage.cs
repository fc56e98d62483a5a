/*
 * Hosts a column-picker grid for a pipeline component's output and keeps it in step with the
 * external (source) columns. Callers supply the behaviour through ColumnsEditPageArgs. ShowingPage
 * calls RefreshData, which runs ScanColumns to fill a shared ComponentInfo through the
 * PopulateExternalColumns and PopulateOutputColumns delegates, then loads the grid. SaveUI writes
 * the chosen columns back to the output, rescanning first when the dirty flag is set or nothing is
 * selected. Columns marked IsManuallyAdded are gathered before each scan and reapplied to the
 * scanned external columns, so user overrides carry across rescans. LoadUI must run before the
 * page is shown, because it creates the ComponentInfo that the other methods read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.DataTransformationServices.Controls;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Dialogs;
using TelriTor.PowerPack.Common;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

namespace TelriTor.PowerPack.Controls
{
    public partial class ColumnsEditPage : BaseComponentPage, IDTSPersistSupport
    {
        /// <summary>
        /// Shared scan and grid state; a fresh instance is created on each LoadUI call.
        /// </summary>
        private ComponentInfo _baseInfo = null;
        private ColumnsEditPageArgs _args = null;
        /// <summary>
        /// Backing field for HideColumnSelect; it is only read inside LoadUI.
        /// </summary>
        private bool _bHideColumnSelect = false;
        /// <summary>
        /// True only while LoadUI runs; the finally block there lowers it even if setup throws.
        /// </summary>
        private bool _flagDontRunEvents = false;
        /// <summary>
        /// Set once RefreshData has loaded the grid; after that, GetLockedMetaDictionary no longer
        /// falls back to _baseInfo.OutputColumns when the grid is empty.
        /// </summary>
        private bool _metaRefreshFlag = false;


        /// <summary>
        /// args must not be null. The metadata-lock column follows args.SupportMetadataLock, and
        /// import/export is switched on here whatever the designer set.
        /// </summary>
        public ColumnsEditPage(TelriTor.PowerPack.Common.UIBase ui, ColumnsEditPageArgs args, string title = "Columns")
            : base(ui, title)
        {
            InitializeComponent();

            AssertHelper.AssertNullArgument(args, "args");
            _args = args;

            dataGrid1.SupportColumnMetadataLock = args.SupportMetadataLock;
            dataGrid1.AllowImportExport = true;
        }


        /// <summary>
        /// Takes effect only if it is set before LoadUI, which is where grid selection gets
        /// disabled.
        /// </summary>
        public bool HideColumnSelect
        {
            get { return _bHideColumnSelect; }
            set
            {
                    _bHideColumnSelect = value;
            }
        }

        /// <summary>
        /// Publishes GetCurrentOutputColumns on the UI object so that code holding the UI can read
        /// this page's current selection.
        /// </summary>
        public override void Initialize(UIBase ui, BaseForm baseForm)
        {
            base.Initialize(ui, baseForm);
            ui.GetCurrentOutputColumns = GetCurrentOutputColumns;
        }

        public bool ValidateUI()
        {
            return true;
        }

        /// <summary>
        /// Reloads the grid from a fresh scan unless the existing data is still current. On success
        /// it clears the dirty flag through the args.
        /// </summary>
        private void RefreshData()
        {
            // Skips the reload when nothing is dirty, no forced load is requested and external
            // columns are already present; the grid keeps what it shows.
            if (_args.GetDirtyFlag() == false)
            {
                if (_baseInfo != null)
                {
                    if (_baseInfo.ForceLoad == false
                        && _baseInfo.ExternalColumns != null
                        && _baseInfo.ExternalColumns.Count > 0)
                    {
                        return;
                    }
                }
            }

            // Without an output, the page shows the warning and disables the grid and scan
            // controls instead of scanning.
            if (!HasOutput)
            {
                lblWarn.Visible = true;
                lblNewCols.Enabled = false;
                dataGrid1.Enabled = false;
                panel1.Enabled = false;
            }
            else
            {
                lblWarn.Visible = false;
                lblNewCols.Enabled = true;
                dataGrid1.Enabled = true;
                panel1.Enabled = true;

                if (_args.PopulateExternalColumns != null)
                {

                    try
                    {
                        // A true result means the populate delegate settled the columns itself. If
                        // the grid already has a data source, that data stays and the dirty flag
                        // is left set.
                        if (ScanColumns())
                        {
                            if (dataGrid1.DataSource != null)
                            { return; }
                        }
                    }
                    catch (Exception ex2)
                    {
                        // A scan failure is shown, but the grid is still loaded from whatever
                        // _baseInfo holds.
                        ShowException(ex2);
                    }
                }



                // External columns that no output column uses are collected first. The output
                // columns mapped to them are then left out of the grid load.
                var availItems = dataGrid1.GetUnusedExtCols(_baseInfo.OutputColumns, _baseInfo.ExternalColumns);

                dataGrid1.LoadDataForSourceColumns(_baseInfo.GetOutputColumnsExcludeUnused(availItems), _baseInfo.ExternalColumns,
                    TargetSchemaTable.GetTargetSchemaTableFromUI,  SsisHelper.GetSsisDataTypeList, typeof(DataType),
                    items => items.Cast<TelriTor.PowerPack.Common.ColumnInfoBase>().ToList());

                // With no output object and no output columns yet, every row starts checked.
                if (GetOutput() == null)
                {
                    if (_baseInfo.OutputColumns == null || _baseInfo.OutputColumns.Count <= 0)
                    {
                        dataGrid1.CheckUncheckAll(true);
                    }
                }



                _metaRefreshFlag = true;
                _args.SetDirtyFlag(false);
            }
        }


        /// <summary>
        /// Drops output columns whose ExternalColumnName is set but names no current external
        /// column, keeping any whose ManualMetaAdd property is true.
        /// </summary>
        private void RectifyOutputColumns(ComponentInfo cinfo) {




            List<IColumnInfo> outCols = cinfo.OutputColumns;
            List<IColumnInfo> toDelete = new List<IColumnInfo>();
            List<IColumnInfo> extCols = cinfo.ExternalColumns;
            Dictionary<string, IColumnInfo> extDic = new Dictionary<string, IColumnInfo>();

            foreach (IColumnInfo col in extCols)
            {
                // Dictionary.Add throws ArgumentException if two external columns share a name.
                extDic.Add(col.Name, col);
            }

            foreach (IColumnInfo outCol in outCols)
            {
                if (!string.IsNullOrEmpty(outCol.ExternalColumnName) && !extDic.ContainsKey(outCol.ExternalColumnName))
                {
                    if (outCol.GetProperty(CrmPropertyNames.ManualMetaAdd)==null || !Convert.ToBoolean(outCol.GetProperty(CrmPropertyNames.ManualMetaAdd).Value))
                        toDelete.Add(outCol); //Try to keep manual added columns
                }
            }
            // Removal happens after the scan, because changing outCols inside its own foreach
            // would break the enumerator.
            foreach (IColumnInfo col in toDelete)
            {
                outCols.Remove(col);
            }

            return;
        }


            /// <summary>
            /// Switches the grid to column-picker mode and applies the args and HideColumnSelect
            /// settings. Events are held off while this runs.
            /// </summary>
            public bool LoadUI()
        {
            _flagDontRunEvents = true;
            try
            {
                _baseInfo = new ComponentInfo();
                _baseInfo.UIInst = this.UIInst;

                dataGrid1.GridMode = PowerPack.Controls.DtsGrid.DtsGridMode.ColumnPicker;

                dataGrid1.AllowNew = _args.SupportAddNewColumn;
                lblNewCols.Visible = _args.SupportAddNewColumn;
                dataGrid1.AllowRowOrder = false;
                dataGrid1.AllowCopyPaste = false;

                // Example: DefaultScanRow 300 sets the spinner to 300, and 0 or less keeps the
                // designer value. The spinner accepts only 1 to 1,000,000, and NumericUpDown
                // throws ArgumentOutOfRangeException outside that range.
                if (_args.DefaultScanRow > 0)
                {
                    numMaxScan.Value = _args.DefaultScanRow;
                }

                if (HideColumnSelect)
                {
                    dataGrid1.DisableSelection();
                }
            }
            finally
            {
                _flagDontRunEvents = false;
            }
            return true;
        }

        /// <summary>
        /// Returns null whenever GetSelectedColumns does.
        /// </summary>
        public List<string> GetSelectedExternalColumnNames()
        {
            var list = GetSelectedColumns();
            if (list == null) return null;
            return list.Select(x => x.ExternalColumnName).ToList();
        }

        /// <summary>
        /// With external columns present, this returns the grid rows. Otherwise it reads the
        /// output's columns offline into a temporary ComponentInfo, and returns null if there is no
        /// output or it has no columns.
        /// </summary>
        public List<IColumnInfo> GetSelectedColumns()
        {
            IDTSOutput100 output = GetOutput();
            if (_baseInfo.ExternalColumns == null || _baseInfo.ExternalColumns.Count==0) //If External Metadata Not set retrun ouput columns
            {
                if (output == null || output.OutputColumnCollection.Count <= 0)
                {
                    return null;
                }

                ComponentInfo outputColsInfo = new ComponentInfo();
                this.PopulateMetadataOffline(outputColsInfo,false);
                // Cleared afterwards, so the next _RectifyOutputColumns call still loads metadata
                // into _baseInfo instead of returning early.
                MetaDataLoaded = false;
                return outputColsInfo.OutputColumns;
            }
            else
            {
                List<IColumnInfo> extCols = dataGrid1.GetData();

                if (extCols == null)
                {
                    return null;
                }
                return (extCols);
            }
        }

        /// <summary>
        /// Registered on the UI in Initialize.
        /// </summary>
        private List<IColumnInfo> GetCurrentOutputColumns()
        {
            return GetSelectedColumns();
        }

        /// <summary>
        /// True only when a GetOutputFlag delegate was supplied.
        /// </summary>
        bool IsOutputCompAvailable { get { return _args!=null && _args.GetOutputFlag!=null; } }
        /// <summary>
        /// False without args, true when no GetOutputFlag delegate exists, and otherwise whatever
        /// the delegate reports.
        /// </summary>
        bool HasOutput {
            get
            {
                if (_args != null)
                {
                    if (_args.GetOutputFlag != null)
                        return _args.GetOutputFlag();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returning false keeps the page open. Returning true lets it close, either after writing
        /// the columns or because a scan settled them.
        /// </summary>
        public bool SaveUI()
        {
            // With no output object, or when HasOutput is false, there is nothing to write and the
            // page may close.
            IDTSOutput100 output = GetOutput();

            //Special Condition which indicates no output component is available
            if (output == null || !HasOutput)
            { 
                bool hasNoOut = IsOutputCompAvailable;
                return true; 
            } 

           
            List<IColumnInfo> resultCols;
            // Without external metadata, the output columns from a scan are what gets saved.
            if (_baseInfo.ExternalColumns == null || _baseInfo.ExternalColumns.Count == 0)//If External Column not set. use output column
            {

                if (output.OutputColumnCollection.Count <= 0)
                {
                    // Cancelling the scan options dialog keeps the page open.
                    if (ShowScanOptionsWithShiftKey() == false)
                    {
                        return false;
                    }
                }


                if (IsOutputCompAvailable)
                {
                    // ForceLoad is raised only for this scan, when the output has no columns or
                    // the args are dirty. The finally block restores the previous value.
                    bool oldForce = _baseInfo.ForceLoad;
                    try
                    {
                        if (output.OutputColumnCollection.Count <= 0 || _args.GetDirtyFlag())
                            _baseInfo.ForceLoad = true;

                        // True here closes the page without calling SaveOutputColumnsEx.
                        if (ScanColumns()) //can close page if mapping fixed
                            return true;
                    }
                    finally
                    {
                        _baseInfo.ForceLoad = oldForce;
                    }

                }
                else
                {
                    if (ScanColumns()) //can close page if mapping fixed
                        return true;
                }

                resultCols = _baseInfo.OutputColumns;
            }
            else //if External columns set then change output column based on External column selection
            {

                // With external metadata, the checked grid rows are saved. The page rescans first
                // when the grid gives nothing or the args are dirty.
                resultCols = dataGrid1.GetData();
                if (resultCols == null || _args.GetDirtyFlag() )
                {
                    if (output.OutputColumnCollection.Count <= 0)
                    {
                        if (ShowScanOptionsWithShiftKey() == false)
                        {
                            return false;
                        }
                    }

                    if (ScanColumns()) //can close page if mapping fixed
                        return true;

                    resultCols = _baseInfo.OutputColumns; //Sync output cols with uncheck external cols
                }

                // An empty selection asks the user whether to scan. Answering no goes on to save
                // with the empty or null result.
                if (resultCols==null || resultCols.Count==0)
                {
                    if (_baseInfo.ExternalColumns.Count > 0)
                    {
                        if (TelriTor.Common.UI.UIHelper.ShowYesNoWarning(
                            "Component Output Columns might not be set. Do you want to scan columns else remaining columns will be dropped?"))
                        {
                            if (ScanColumns()) //can close page if mapping fixed
                                return true;

                            resultCols = _baseInfo.OutputColumns;
                        }
                    }

                }
            }
            
            bool bSyncErrOut = _args.SyncErrorOutOnSave;
            // Passed to SaveOutputColumnsEx; it shows the text read-only and returns the user's
            // yes or no.
            Func<string, bool> cb = ShowTextEditAsYesNo;
            SsisHelper.SaveOutputColumnsEx(output, resultCols, _baseInfo.ExternalColumns, cb);

            // Runs only when the args ask for it, which is the default.
            if (bSyncErrOut)
            {
                SsisHelper.SyncOutputColsWithErrorOutput(this.Metadata);
            }

            return true;
        }

        private bool ShowTextEditAsYesNo(string text)
        {
            return TelriTor.Common.UI.UIHelper.ShowTextEditAsYesNoReadOnly(text, this);
        }

        /// <summary>
        /// Fills _baseInfo through the delegates. It returns true only when PopulateExternalColumns
        /// returns true, which skips reapplying locks and PopulateOutputColumns.
        /// </summary>
        private bool ScanColumns()
        {
            if (!MetaDataLoaded)
                TelriTor.Common.UI.UIHelper.ShowLoading();

            // Loads offline metadata into _baseInfo only if it has not been loaded yet.
            _RectifyOutputColumns();
            _baseInfo.UIInst = this.UIInst;
           _baseInfo.MaxScanLimit = (int)numMaxScan.Value;
            // Gathered before PopulateExternalColumns runs, so the user's overrides can be
            // reapplied to the fresh external columns afterwards.
            _baseInfo.LockedColumns = GetLockedMetaDictionary();
            if (_baseInfo.ExternalColumns == null)
                _baseInfo.ExternalColumns = new List<IColumnInfo>();

            
            try
            {


                TelriTor.Common.UI.UIHelper.ShowLoading();

                try
                {
                    // Returning here still runs the finally block, which hides the loading
                    // indicator.
                    if (_args.PopulateExternalColumns(_baseInfo))
                    {
                        return true;
                    }
                }
                catch (OutOfMemoryException)
                {
                    // On OutOfMemoryException, the user may retry with 5 rows. The spinner and
                    // MaxScanLimit are set to 5, the retry's result is ignored, and processing
                    // continues. Declining rethrows the original exception.
                    if (TelriTor.Common.UI.UIHelper.ShowWarning("Operation Aborted due to OutOfMemory Error! Do you want to try with 5 rows scan?" +
                        Environment.NewLine + "Try Reduce Metadata Max Rows Setting Option to avoid this", true))
                    {
                        numMaxScan.Value = 5;
                        _baseInfo.MaxScanLimit = 5;
                        _args.PopulateExternalColumns(_baseInfo);
                    }
                    else
                        throw ;
                }



                //Apply lock on Mapped_Ext_column
                if (_baseInfo.LockedColumns != null && _baseInfo.LockedColumns.Count > 0)
                {
                    // Runs only when at least one locked column was found.
                    ApplyLockMetaOnExtCols(_baseInfo);
                }


                _args.PopulateOutputColumns(_baseInfo);
            }
            finally
            {
                 
                TelriTor.Common.UI.UIHelper.HideLoading();
            }
            return false;
        }


        /// <summary>
        /// Loads offline metadata into _baseInfo once; a loaded page skips this.
        /// </summary>
        private void _RectifyOutputColumns()
        {
            if (MetaDataLoaded)
                return;

            PopulateMetadataOffline(_baseInfo);
        }

        /// <summary>
        /// Merges locked (user-overridden) columns into the scanned external columns. A lock with
        /// no matching external column is appended as is; a matching one receives its type and size
        /// values.
        /// </summary>
        private void ApplyLockMetaOnExtCols(ComponentInfo cinfo)
        {

            if (cinfo.ExternalColumns == null)
                cinfo.ExternalColumns=new List<IColumnInfo>();

                foreach (KeyValuePair<string, IColumnInfo> kvp in cinfo.LockedColumns)
                {
                    IColumnInfo op = kvp.Value;

                    string extColName = op.ExternalColumnName;
                    // Example: a locked column named "Price" with no ExternalColumnName matches
                    // the external column "Price".
                    if (string.IsNullOrEmpty(extColName))
                        extColName = op.Name;

                    if (cinfo.ExternalColumns.Count > 0)
                    {

                        IColumnInfo ext = cinfo.ExternalColumns.Find(x => x.Name == extColName);

                        if (ext == null)
                        {
                            cinfo.ExternalColumns.Add(op);
                        }
                        else
                        {
                            // With OverwriteExistingLock set, the scanned column keeps its own
                            // values and the lock is ignored.
                            if (UIInst.HasScanOptions && UIInst.ScanOptions.OverwriteExistingLock)
                                continue;

                            ext.IsManuallyAdded = true;
                            ext.Length = op.Length;
                            ext.CodePage = op.CodePage;
                            ext.Description = op.Description;
                            ext.Scale = op.Scale;
                            ext.Precision = op.Precision;
                            ext.DataTypeBase = op.DataTypeBase;
                        }
                    }
                    else
                    {
                        cinfo.ExternalColumns.Add(op);
                    }
                }
        }

        /// <summary>
        /// Reads locks from the grid. If the grid is empty, it falls back to
        /// _baseInfo.OutputColumns only before the first grid load and once metadata is loaded;
        /// otherwise it returns an empty dictionary.
        /// </summary>
        private Dictionary<string, IColumnInfo> GetLockedMetaDictionary()
        {
            var data = dataGrid1.GetData();

            if (data==null || data.Count==0)
            {

                if (_metaRefreshFlag == false && MetaDataLoaded)
                {
                    return GetLockedMetaDictionary(_baseInfo.OutputColumns);
                }
                return new Dictionary<string, IColumnInfo>();
            }
            return GetLockedMetaDictionary(data);
        }

    /// <summary>
    /// Keys each IsManuallyAdded column by its external name, or by its own name when that is
    /// empty.
    /// </summary>
    private static Dictionary<string, IColumnInfo> GetLockedMetaDictionary(List<IColumnInfo> data)
    {
        Dictionary<string, IColumnInfo> lockedColumns = new Dictionary<string, IColumnInfo>();


            foreach (IColumnInfo ci in data)
            {
                if (ci.IsManuallyAdded) //Save locked (Overridden) Metadata
                {
                    string key = string.IsNullOrEmpty(ci.ExternalColumnName) ? ci.Name : ci.ExternalColumnName;
                    // The indexer lets a later column with the same key replace an earlier one,
                    // and a null key is stored as the empty string.
                    lockedColumns[key ?? string.Empty] = ci;
                }

            }
            return lockedColumns;
        }

        /// <summary>
        /// Every time the page is shown, it may rescan, subject to RefreshData's early return.
        /// </summary>
        public override void ShowingPage()
        {
            base.ShowingPage();
            RefreshData();
        }

        public override void LeavingPage()
        {
            base.LeavingPage();

        }

        /// <summary>
        /// Offers the scan options and, unless cancelled, forces a full rescan.
        /// </summary>
        private void btnScanCols_Click(object sender, EventArgs e)
        {
            if (!ShowScanOptionsWithShiftKey())
                return;
            try
            {
                _baseInfo.ForceLoad = true;
                // Clearing ExternalColumns defeats RefreshData's early return, and ScanColumns
                // starts from a new empty list.
                _baseInfo.ExternalColumns = null;
                RefreshData();
            }
            catch (Exception ex)
            {
                TelriTor.Common.UI.UIHelper.ShowException(ex, this);
            }
            finally
            {
                // Reset even on failure, so later refreshes are not forced.
                _baseInfo.ForceLoad = false;
            }
            return;
        }

    /// <summary>
    /// Returns false only when the scan options dialog closes without OK. It returns true when
    /// there are no scan options or silent scan is on.
    /// </summary>
    private bool ShowScanOptionsWithShiftKey()
    {
            try
            {
                if (UIInst.HasScanOptions)
                {
                    if (UIInst.ScanOptions.SilentScan) return true;

                    ScanOptionsForm frm = new ScanOptionsForm();
                    frm.LoadUI(UIInst.ScanOptions);
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Errors while showing the dialog are reported, and the method still returns true.
                TelriTor.Common.UI.UIHelper.ShowException(ex, this);
            }
        return true;
    }
}
}
