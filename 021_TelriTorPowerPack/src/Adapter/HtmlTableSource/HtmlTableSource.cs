/*
 * Runs an SSIS source that reads HTML tables from URLs, file paths or raw HTML strings and emits
 * their rows. Design-time and run-time steps first copy the component properties into one shared
 * TableFetchSettings object through LoadRuntimeProperties. ReinitializeMetaData then uses those
 * settings to fetch the table and build output columns. PreExecute uses them to map output columns
 * and to create an HtmlDataExtractor. PrimeOutput hands the settings and a set of buffer callbacks
 * to that extractor, which adds and fills rows and reports failures back through this class. After
 * processing, and on each error, the extractor's row count is copied into _rowIdx.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;


namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
    /// <summary>
    /// The attribute and the constructor both draw on Consts, so the toolbox name, icon, editor
    /// type, version and capability flags are defined in one place.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION,
         CurrentVersion = Consts.CUR_VERSION
        , IconResource = Consts.ICO_FILE, ComponentType = Consts.COMP_TYPE, UITypeName = Consts.UI_TYPE_NAME
        )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HtmlTableSource : PipelineComponentBase, ISupportFeeminum
    {
        private List<IColumnInfo> _urlCols;
        private Dictionary<string, int> _colPosMap;
        /// <summary>
        /// Stays null until PreExecute builds it, which is why HandleHtmlErrorForOutput checks for
        /// null before reading its row count.
        /// </summary>
        private HtmlDataExtractor _dataFetcher = null;

        #region Construct & Version Upgrade

       

        /// <summary>
        /// Shared settings, refilled by LoadRuntimeProperties before use. SaveOutputs,
        /// GetUsedPaidFeatures and PrimeOutput all read it, so they see the values from the most
        /// recent load.
        /// </summary>
        TableFetchSettings _tableFetchSettings = new TableFetchSettings();

        /// <summary>
        /// Capability flags are passed positionally in the order error output, connection, external
        /// metadata, async, followed by a literal true handed to the base.
        /// </summary>
        public HtmlTableSource()
            : base(
            "TXT_ADAPTER_DESC",
            Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata,
            Consts.IsAsyncTransform, true)
        {
        }

        /// <summary>
        /// For a package saved under an older version, UpgradeVer1 runs again to create the
        /// property set. The version is then stamped whatever the comparison gave, so a package
        /// whose stored version is higher also ends up with the current number.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            int currentVersion = GetCurrentVersion();
            if (ComponentMetaData.Version < currentVersion)
            {
                UpgradeVer1();
            }

            ComponentMetaData.Version = currentVersion;
        }


        #endregion

        #region Validate, Metadata

       
        /// <summary>
        /// The checks run in order. Broken input column references ask for new metadata first. An
        /// output with no columns asks for it too, which makes the designer call
        /// ReinitializeMetaData to discover columns. Base validation runs only when both checks
        /// pass.
        /// </summary>
        public override DTSValidationStatus Validate()
        {
            if (!ComponentMetaData.AreInputColumnsValid)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;

            //Do not return invalid if there are not columns defined in output
            if (ComponentMetaData.OutputCollection[0].OutputColumnCollection.Count == 0)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;

            return base.Validate();
        }

        #endregion

        #region Design Time

        /// <summary>
        /// UpgradeVer1 is passed in as the property-creation step, so new components and upgraded
        /// packages get their properties from the same routine.
        /// </summary>
        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION,
                Consts.CONTACT_INFO,
                new Action(CreateInputs), new Action(CreateOutputs), new Action(UpgradeVer1),
                null);
        }

        /// <summary>
        /// Creates the common base properties, then one property per Consts name, description and
        /// default. PerformUpgrade also calls it for packages with a lower stored version. A new
        /// property therefore needs its Consts entries, a line here and a matching read in
        /// LoadRuntimeProperties.
        /// </summary>
        private void UpgradeVer1()
        {
            base.CreateDefaultProperties();

            CreatePropertySafe(Consts.PROP_URL_ACCESSMODE, Consts.PROP_URL_ACCESSMODE_DESC, Consts.PROP_URL_ACCESSMODE_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_URL_DIRECT_VALUE, Consts.PROP_URL_DIRECT_VALUE_DESC, Consts.PROP_URL_DIRECT_VALUE_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_URL_VARIABLE, Consts.PROP_URL_VARIABLE_DESC, Consts.PROP_URL_VARIABLE_DEFAULT, "", true);

            CreatePropertySafe(Consts.PROP_TABLE_EXTRACT_METHOD, Consts.PROP_TABLE_EXTRACT_METHOD_DESC, Consts.PROP_TABLE_EXTRACT_METHOD_DEFAULT, "", true);

            CreatePropertySafe(Consts.PROP_MAX_GUESSROWS, Consts.PROP_MAX_GUESSROWS_DESC, Consts.PROP_MAX_GUESSROWS_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_TABLE_NUMBER, Consts.PROP_TABLE_NUMBER_DESC, Consts.PROP_TABLE_NUMBER_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_TABLE_XPATH, Consts.PROP_TABLE_XPATH_DESC, Consts.PROP_TABLE_XPATH_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_ROW_XPATH, Consts.PROP_ROW_XPATH_DESC, Consts.PROP_ROW_XPATH_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_CELL_XPATH, Consts.PROP_CELL_XPATH_DESC, Consts.PROP_CELL_XPATH_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_EXTRA_COLUMNS, Consts.PROP_EXTRA_COLUMNS_DESC, Consts.PROP_EXTRA_COLUMNS_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_TABLE_CSS_CLASS, Consts.PROP_TABLE_CSS_CLASS_DESC, Consts.PROP_TABLE_CSS_CLASS_DEFAULT, "", true);

            CreatePropertySafe(Consts.PROP_HAS_HEADER_ROW, Consts.PROP_HAS_HEADER_ROW_DESC, Consts.PROP_HAS_HEADER_ROW_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_HEADER_ROW_NUMBER, Consts.PROP_HEADER_ROW_NUMBER_DESC, Consts.PROP_HEADER_ROW_NUMBER_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_SKIP_ROWS_TOP, Consts.PROP_SKIP_ROWS_TOP_DESC, Consts.PROP_SKIP_ROWS_TOP_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_SKIP_ROWS_BOTTOM, Consts.PROP_SKIP_ROWS_BOTTOM_DESC, Consts.PROP_SKIP_ROWS_BOTTOM_DEFAULT, "", true);
            
            CreatePropertySafe(Consts.PROP_OUTPUT_LINKS, Consts.PROP_OUTPUT_LINKS_DESC, Consts.PROP_OUTPUT_LINKS_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_OUTPUT_IMAGES, Consts.PROP_OUTPUT_IMAGES_DESC, Consts.PROP_OUTPUT_IMAGES_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_MAX_LINKS, Consts.PROP_MAX_LINKS_DESC, Consts.PROP_MAX_LINKS_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_MAX_IMAGES, Consts.PROP_MAX_IMAGES_DESC, Consts.PROP_MAX_IMAGES_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_TRIM_WHITESPACES, Consts.PROP_TRIM_WHITESPACES_DESC, Consts.PROP_TRIM_WHITESPACES_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_MAX_ROWS, Consts.PROP_MAX_ROWS_DESC, Consts.PROP_MAX_ROWS_DEFAULT, "", true);
            CreatePropertySafe(Consts.PROP_ENABLE_GROUP_DETECT, Consts.PROP_ENABLE_GROUP_DETECT_DESC, Consts.PROP_ENABLE_GROUP_DETECT_DEFAULT, "", true);

            CreatePropertySafe(Consts.PROP_TREAT_INPUT_AS_HTML_STRING, Consts.PROP_TREAT_INPUT_AS_HTML_STRING_DESC, Consts.PROP_TREAT_INPUT_AS_HTML_STRING_DEFAULT, "", true);

            CreatePropertySafe(Consts.PROP_CHARSET, Consts.PROP_CHARSET_DESC, Consts.PROP_CHARSET_DEFAULT, "", true);

            CreatePropertySafe(Consts.PROP_DoNotFailWhenExprYieldsNoResult, Consts.PROP_DoNotFailWhenExprYieldsNoResult_DESC, Consts.PROP_DoNotFailWhenExprYieldsNoResult_DEFAULT, "", true);
        }


        

        /// <summary>
        /// Attaching an input path needs no metadata change for this source.
        /// </summary>
        public override void OnInputPathAttached(int inputID)
        {
        }

        #endregion

        #region Run Time

        /// <summary>
        /// Returns the raw URL or path text selected by AccessMode; LoadRuntimeProperties replaces
        /// variable placeholders afterwards.
        /// </summary>
        string GetUrlOrPathOutputString()
        {
            return GetDirectOrVariableValue(AccessMode, DirectValue, VariableName, "");
        }

        /// <summary>
        /// DirectValue returns the stored text unchanged. Variable reads the SSIS variable whose
        /// name is in variableValue and casts the result to string, so a variable holding another
        /// type fails the cast while a null value passes through as null. Any other mode throws
        /// NotSupportedException.
        /// </summary>
        string GetDirectOrVariableValue(ValueAccessMode mode, string directValue,string variableValue,string fileName)
        {
            if (mode == ValueAccessMode.DirectValue)
            {
                return directValue;
            }
            else if (mode == ValueAccessMode.Variable)
            {
                return (string)ReadVariable(variableValue);
            }
            else
            {
                throw new NotSupportedException("Invalid mode=" + mode);
            }
        }

        /// <summary>
        /// Each of these reads the component property on every access, falling back to the Consts
        /// default.
        /// </summary>
        ValueAccessMode AccessMode => GetProperty(Consts.PROP_URL_ACCESSMODE, Consts.PROP_URL_ACCESSMODE_DEFAULT);
        string DirectValue => GetProperty(Consts.PROP_URL_DIRECT_VALUE, Consts.PROP_URL_DIRECT_VALUE_DEFAULT);
        string VariableName => GetProperty(Consts.PROP_URL_VARIABLE, Consts.PROP_URL_VARIABLE_DEFAULT);

        /// <summary>
        /// LoadCommonProperties runs first, then each property is copied into _tableFetchSettings.
        /// Both ReinitializeMetaData and PreExecute call this, so design-time column discovery and
        /// execution work from the same configuration.
        /// </summary>
        void LoadRuntimeProperties()
        {
            LoadCommonProperties();

            _tableFetchSettings.TreatInputAsHtmlString = GetProperty(Consts.PROP_TREAT_INPUT_AS_HTML_STRING, Consts.PROP_TREAT_INPUT_AS_HTML_STRING_DEFAULT);
            // Placeholders are replaced before storing, so the settings hold the final URL or path
            // text.
            _tableFetchSettings.UrlListStr = ReplaceVariablePlaceholders(GetUrlOrPathOutputString());
            _tableFetchSettings.TableExtractType = GetProperty(Consts.PROP_TABLE_EXTRACT_METHOD, Consts.PROP_TABLE_EXTRACT_METHOD_DEFAULT);
            _tableFetchSettings.MaxGuessRows = GetProperty(Consts.PROP_MAX_GUESSROWS, Consts.PROP_MAX_GUESSROWS_DEFAULT);
            _tableFetchSettings.TableNumber = GetProperty(Consts.PROP_TABLE_NUMBER, Consts.PROP_TABLE_NUMBER_DEFAULT);
            _tableFetchSettings.TableCssClass = GetProperty(Consts.PROP_TABLE_CSS_CLASS, Consts.PROP_TABLE_CSS_CLASS_DEFAULT);
            _tableFetchSettings.TableXPath = GetProperty(Consts.PROP_TABLE_XPATH, Consts.PROP_TABLE_XPATH_DEFAULT);
            _tableFetchSettings.RowXPath = GetProperty(Consts.PROP_ROW_XPATH, Consts.PROP_ROW_XPATH_DEFAULT);
            _tableFetchSettings.CellXPath = GetProperty(Consts.PROP_CELL_XPATH, Consts.PROP_CELL_XPATH_DEFAULT);
            _tableFetchSettings.ExtraColumns = GetProperty(Consts.PROP_EXTRA_COLUMNS, Consts.PROP_EXTRA_COLUMNS_DEFAULT);
            _tableFetchSettings.HasHeaderRow = GetProperty(Consts.PROP_HAS_HEADER_ROW, Consts.PROP_HAS_HEADER_ROW_DEFAULT);
            _tableFetchSettings.HeaderRowNumber = GetProperty(Consts.PROP_HEADER_ROW_NUMBER, Consts.PROP_HEADER_ROW_NUMBER_DEFAULT);
            _tableFetchSettings.SkipRowsTop = GetProperty(Consts.PROP_SKIP_ROWS_TOP, Consts.PROP_SKIP_ROWS_TOP_DEFAULT);
            _tableFetchSettings.SkipRowsBottom = GetProperty(Consts.PROP_SKIP_ROWS_BOTTOM, Consts.PROP_SKIP_ROWS_BOTTOM_DEFAULT);
            _tableFetchSettings.ExtractLinks = GetProperty(Consts.PROP_OUTPUT_LINKS, Consts.PROP_OUTPUT_LINKS_DEFAULT);
            _tableFetchSettings.ExtractImages = GetProperty(Consts.PROP_OUTPUT_IMAGES, Consts.PROP_OUTPUT_IMAGES_DEFAULT);
            _tableFetchSettings.MaxLinksPerColumn = GetProperty(Consts.PROP_MAX_LINKS, Consts.PROP_MAX_LINKS_DEFAULT);
            _tableFetchSettings.MaxImagesPerColumn = GetProperty(Consts.PROP_MAX_IMAGES, Consts.PROP_MAX_IMAGES_DEFAULT);
            _tableFetchSettings.TrimWhiteSpaces = GetProperty(Consts.PROP_TRIM_WHITESPACES, Consts.PROP_TRIM_WHITESPACES_DEFAULT);
            _tableFetchSettings.EnableGroupDetection = GetProperty(Consts.PROP_ENABLE_GROUP_DETECT, Consts.PROP_ENABLE_GROUP_DETECT_DEFAULT);
            _tableFetchSettings.Limit = GetProperty(Consts.PROP_MAX_ROWS, Consts.PROP_MAX_ROWS_DEFAULT);
            _tableFetchSettings.CharacterSet = GetProperty(Consts.PROP_CHARSET, Consts.PROP_CHARSET_DEFAULT);
            _tableFetchSettings.DoNotFailWhenExprYieldsNoResult = GetProperty(Consts.PROP_DoNotFailWhenExprYieldsNoResult, Consts.PROP_DoNotFailWhenExprYieldsNoResult_DEFAULT);
           
        }

        /// <summary>
        /// The order matters. Properties must be loaded before SaveOutputs reads the URL list, and
        /// the error output columns are handled only after the regular output columns have been
        /// rebuilt.
        /// </summary>
        public override void ReinitializeMetaData()
        {
            AlwaysUseAllVirtualInputColumns = false;//We want to keep columns (so that we can use them for input on requeest that depends on upstream)

            LoadRuntimeProperties();
            SaveOutputs();
            AddOrUpdateErrorOutputColumnsIfNeeded();
            base.ReinitializeMetaData();
        }

        /// <summary>
        /// With no URLs configured, the output columns are left unchanged. Otherwise the table is
        /// fetched now, at design time, and its columns are saved to the output.
        /// </summary>
        private void SaveOutputs()
        {
            if (_tableFetchSettings.UrlList != null && _tableFetchSettings.UrlList.Count > 0)
            {
                IEnumerable<IColumnInfo> cols= GetColumnsFormUrl();
                SsisHelper.SaveOutputColumnsEx(GetOutput(), cols, null, null);
            }
        }

        /// <summary>
        /// Converts each fetched column into a ColumnInfoBase with an SSIS data type, keeping its
        /// name, length, precision, scale and code page. The returned list keeps the fetched column
        /// order.
        /// </summary>
        private IEnumerable<IColumnInfo> GetColumnsFormUrl()
        {
            List<IColumnInfo> cols = HtmlTableHelper.FetchColumnsFromUrl(_tableFetchSettings);
            List<IColumnInfo> outFormattedCols = new List<IColumnInfo>();

            foreach (IColumnInfo col in cols)
            {
                // Maps the fetched type by value (its name may be an alias such as String).
                DataType dtype = SsisHelper.ToDtsType(col.DataTypeBase);
                outFormattedCols.Add(new ColumnInfoBase(col.Name, dtype, col.Length,col.Precision, col.Scale, col.CodePage));
            }

            return outFormattedCols;

        }

        public override void PostExecute()
        {
            //Last method that SSIS runtime calls after pipeline execution

            //MUST CALL BASE OR CONNECTIONS WONT BE RELEASED!
            base.PostExecute();
            CleanupRes();
        }

        /// <summary>
        /// The license check runs first. ResetData then clears state from an earlier run, and the
        /// settings are loaded before LoadOutputCols maps the output columns. A new
        /// HtmlDataExtractor is created for each execution.
        /// </summary>
        public override void PreExecute()
        {

            CheckLicenseDts(false
                            , GetLicenseTypes(LicenseType.SsisHtmlExtractor, LicenseType.SsisPowerPack,
                                LicenseType.SsisPowerPackOem, LicenseType.SsisPowerPackAcademic)
                            , LicenseType.SsisPowerPackOem);

            base.PreExecute();

            ResetData();
            LoadRuntimeProperties();
            LoadOutputCols(ConvertColumnInfo);

            _dataFetcher = new HtmlDataExtractor();
           

        }
        /// <summary>
        /// Returns the property names of the enabled link and image options, or an empty list when
        /// neither is on. It reads the settings as last loaded.
        /// </summary>
        public List<string> GetUsedPaidFeatures()
        {
            List<string> feats = new List<string>();
            if (_tableFetchSettings.ExtractLinks)
                feats.Add(Consts.PROP_OUTPUT_LINKS);

            if (_tableFetchSettings.ExtractImages)
                feats.Add(Consts.PROP_OUTPUT_IMAGES);

            return feats;
        }

        /// <summary>
        /// Accepts the same four license types that PreExecute checks, passing this component in
        /// two argument positions.
        /// </summary>
        public bool CheckLicenseForPaidFeatures()
        {
            return LicenseUtil.CheckLicenseForPaidFeature(this, this, LicenseType.SsisHtmlExtractor, LicenseType.SsisPowerPack, LicenseType.SsisPowerPackOem, LicenseType.SsisPowerPackAcademic, true);
            
        }

        /// <summary>
        /// Output columns need no extra per-column conversion when they are loaded.
        /// </summary>
        void ConvertColumnInfo(IDTSOutputColumn100 o, ColumnInfoBase ci)
        {
        }

        #endregion


        /// <summary>
        /// Called from PreExecute, so each run starts after the base state is reset and CleanupRes
        /// has run.
        /// </summary>
        protected override void ResetData()
        {
            base.ResetData();
            CleanupRes();

        }

        public void CleanupRes()
        {
        }

        #region Runtime

        public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
            PreCacheForPrimeOutput(outputs, outputIDs, buffers, ComponentMetaData);//Must call this because we may have url input

            _tableFetchSettings.FetchMetadata = true;//Extraction only limited number of rows for guessing

            // The args object bundles the settings, this component and the output column infos
            // with delegates for adding, filling and removing rows, handling errors and ending the
            // rowset.
            var args = new HtmlDataExtractArgs(_tableFetchSettings, this, _outColInfos);
            args.BufferAddRow = BufferAddRow;
            args.SetBufferValue = BufferSetValue;
            args.BufferRemoveRow = BufferRemoveRow;
            args.HandleErrorForOutput = HandleHtmlErrorForOutput;
            args.BufferSetEndOfRowset = BufferSetEndOfRowset;
            _rowIdx = 0; //reset original count on error - don't know exact reason when I try to run URLTableMain_T from SSIS package

            // Once Process returns, the extractor's RowsProcessed count replaces the zero set just
            // above.
            _dataFetcher.Process(args);
            _rowIdx = _dataFetcher.RowsProcessed;
        }

        /// <summary>
        /// Refreshes _rowIdx from the extractor before delegating, so base error handling sees the
        /// number of rows processed so far. It returns whatever the base handler returns and passes
        /// null as its last argument.
        /// </summary>
        protected int HandleHtmlErrorForOutput(ColumnInfoBase ci, int errorBufferRowCnt, Exception ex, object value, ref bool errorIgnoredButNotRedirected)
        {
            if (_dataFetcher != null)
            {
                _rowIdx = _dataFetcher.RowsProcessed;
            }

            return HandleErrorForOutput(ci, errorBufferRowCnt, ex, value, ref errorIgnoredButNotRedirected, null);
        }



        void BufferAddRow()
        {
            Buffer.AddRow();
        }

        /// <summary>
        /// Writes a value into the output buffer at the column's buffer index. If the conversion
        /// fails, one case is recovered and every other case rethrows with throw;, keeping the
        /// original stack trace.
        /// </summary>
        void BufferSetValue(IColumnInfo ci, object value)
        {
            var c = (ColumnInfoBase)ci;

            try
            {
                SsisHelper.SetBufferValue(Buffer, c.BufferColumnIndex, value, c.DataType);
            }
            catch (Exception ex) //Handle possible conversion error for numeric support
            {
                if (value != null)
                {
                    // The switch has only a default branch, so every data type goes through the
                    // numeric test.
                    switch (c.DataType)
                    {
                        default:
                        {
                           if (SsisCommonUtil.IsNumericDataType(c.DataTypeBase))
                           {
                               // For example, a numeric column receiving "inf" or "Inf"
                               // upper-cases to "INF" and is written as null. A value such as
                               // "1,2x" rethrows the original exception, and so does any
                               // non-numeric column.
                               if (value.ToString().ToUpperInvariant() == "INF")
                               {
                                   SsisHelper.SetBufferValue(Buffer, c.BufferColumnIndex, null, c.DataType);
                               }
                               else
                                   throw;
                           } 
                           else
                               throw;
                          
                        }
                            break;
                    }
                }
                else
                    throw;


            }
        }

        /// <summary>
        /// Lets the extractor drop a row it has already added to the main buffer.
        /// </summary>
        void BufferRemoveRow()
        {
            Buffer.RemoveRow();
        }


        /// <summary>
        /// Ends both the main and the error rowsets. Each buffer may be null, so each is checked
        /// separately before SetEndOfRowset is called.
        /// </summary>
        void BufferSetEndOfRowset()
        {
            if (Buffer != null)
            {
                Buffer.SetEndOfRowset();
            }

            if (BufferErr != null)
            {
                BufferErr.SetEndOfRowset();
            }

        }


        #endregion Runtime
    }

    
}
