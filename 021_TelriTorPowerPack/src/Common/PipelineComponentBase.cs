using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.IO;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Adapter;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// The constructor receives the component's shape (source, transform or destination; error
    /// output; connection; external metadata; sync or async), and most helpers below branch on
    /// those flags. The class is also an ILogger, and it hands itself as the logger to
    /// DtsBaseConnection and ConnectionPropBag objects.
    /// </summary>
    public class PipelineComponentBase : PipelineComponent, ILogger
    {
        /// <summary>
        /// Name, description and default of the property that removes the non-error outputs.
        /// CreateOptionalOutputsProps and LoadOptionalOutputsProps write the same name as a literal
        /// string, so renaming it means changing those literals too.
        /// </summary>
        public const string PROP_DoNotCreateOutputs = "DoNotCreateOutputs";
        public const string PROP_DoNotCreateOutputs_Desc = "Enable / Disable Response Output. Checking this option can remove unwanted warnings about unused Columns and many times speedup performance so if output is not needed set this option to True so its removed.";
        public const bool PROP_DoNotCreateOutputs_Default = false;


        #region "Generic Properties for Blank handling"


        /// <summary>
        /// When set, SetOutputColumns turns an empty string bound for a numeric, date/time or
        /// boolean column into null before the buffer write. It is off by default, so blank strings
        /// otherwise reach the buffer unchanged.
        /// </summary>
        bool m_EnableBlankTypeHandling = false;
        protected bool EnableBlankTypeHandling
        {
            get { return m_EnableBlankTypeHandling; }
            set { m_EnableBlankTypeHandling = value; }
        }

        bool m_TreatBlankNumberAsNull = false;
        protected bool TreatBlankNumberAsNull
        {
            get { return m_TreatBlankNumberAsNull; }
            set { m_TreatBlankNumberAsNull = value; }
        }

        bool m_TreatBlankBoolAsNull = false;
        protected bool TreatBlankBoolAsNull
        {
            get { return m_TreatBlankBoolAsNull; }
            set { m_TreatBlankBoolAsNull = value; }
        }

        bool m_TreatBlankDateAsNull = false;
        protected bool TreatBlankDateAsNull
        {
            get { return m_TreatBlankDateAsNull; }
            set { m_TreatBlankDateAsNull = value; }
        }

        bool m_OnErrorOutputResponseBody = false;
        protected bool OnErrorOutputResponseBody
        {
            get { return m_OnErrorOutputResponseBody; }
            set { m_OnErrorOutputResponseBody = value; }
        }

        /// <summary>
        /// Starts at the constant default, not at GetDefaultDoNotCreateOutputs(). The overridable
        /// default only takes effect once LoadOptionalOutputsProps reads the stored property.
        /// </summary>
        bool m_DoNotCreateOutputs = PROP_DoNotCreateOutputs_Default;
        public bool DoNotCreateOutputs
        {
            get { return m_DoNotCreateOutputs; }
            set { m_DoNotCreateOutputs = value; }
        }


        /// <summary>
        /// Adds the DoNotCreateOutputs property with the overridable default, no type converter and
        /// not shown in the expression list. CreatePropertySafe returns null without creating it
        /// when ShouldCreatePropertyFun rejects the name.
        /// </summary>
        public void CreateOptionalOutputsProps()
        {
            CreatePropertySafe("DoNotCreateOutputs", "Enable / Disable Response Output. Checking this option can remove unwanted warnings about unused Columns and many times speedup performance so if output is not needed set this option to True so its removed.", GetDefaultDoNotCreateOutputs(), null, false);
        }

        /// <summary>
        /// Names of outputs that ReinitMetaForOptionalOutputs keeps even when DoNotCreateOutputs is
        /// on. Null, the base value, keeps none, so every non-error output is deleted.
        /// </summary>
        public virtual List<string> GetRequeiredOutputs()
        {
            return null;
        }

        /// <summary>
        /// Default used both when the property is created and when it is read back but missing.
        /// </summary>
        public virtual bool GetDefaultDoNotCreateOutputs()
        {
            return false;
        }

        /// <summary>
        /// Row number that HandleGenericError puts in its messages. The base returns the running
        /// _rowIdx counter, which ResetData sets back to 0.
        /// </summary>
        public virtual long GetErrorRowNumber()
        {
            return _rowIdx;
        }

        /// <summary>
        /// Falls back to GetDefaultDoNotCreateOutputs when the property is absent. This is the bool
        /// overload of GetProperty, so ShouldCreatePropertyFun and GetPropertyDefaultValueFun are
        /// not consulted.
        /// </summary>
        public void LoadOptionalOutputsProps()
        {
            DoNotCreateOutputs = GetProperty("DoNotCreateOutputs", GetDefaultDoNotCreateOutputs());
        }


        /// <summary>
        /// Convenience overload that discards the inner connection. Unlike the overload below, it
        /// does not route a COMException through the error helper.
        /// </summary>
        protected IDbConnection GetDBConnectionFromSsisConnectionMgr(ConnectionManager connMgr)
        {
            ISupportConnect innerConnection;
            return SsisHelper.GetDBConnectionFromSsisConnectionMgr(connMgr, out innerConnection);
        }

        /// <summary>
        /// The start time is taken before the attempt so the error helper can report how long it
        /// ran. On a COMException the helper gets FireError to report through. The bare throw
        /// rethrows the original exception if the helper itself returns.
        /// </summary>
        protected IDbConnection GetDBConnectionFromSsisConnectionMgr(ConnectionManager connMgr, out ISupportConnect innerConnection)
        {
            DateTime st = DateTime.Now;
            try
            {
                return SsisHelper.GetDBConnectionFromSsisConnectionMgr(connMgr, out innerConnection);
            }
            catch (COMException cex)
            {
                SsisHelper.ThrowCOMConnectionError(cex, st, connMgr.Name, connMgr.ConnectionString, FireError);
                throw;
            }
        }

        /// <summary>
        /// Runs from ReinitializeMetaData when the class implements ISupportOptionalOutputs. The
        /// flag is reloaded first because ReinitializeMetaData can come before any other property
        /// load. Outputs are only ever removed here; turning the flag back off does not recreate
        /// them in this method.
        /// </summary>
        public void ReinitMetaForOptionalOutputs()
        {
            LoadOptionalOutputsProps();

            // false leaves the error output out of the list, so this pass never deletes it.
            List<IDTSOutput100> outputs = SsisHelper.GetOutputs(MyComponentMetaData, false);

            if (DoNotCreateOutputs)
            {
                //Delete All outs minus required ones
                if (outputs.Count > 0)
                {
                    List<string> reqOutputs = GetRequeiredOutputs();
                    // DeleteOutput(IDTSOutput100) throws for an attached output, so the loop stops
                    // at the first attached output that is not in the required list.
                    foreach (IDTSOutput100 o in outputs)
                        if (reqOutputs == null || !reqOutputs.Contains(o.Name))
                            DeleteOutput(o);

                }
            }
        }


        /// <summary>
        /// Registers the HTTP error-handling properties. Their defaults match those
        /// LoadHttpErrorHandlingOptions falls back to. The shortDesc lambda returns its argument
        /// unchanged, so each description is stored exactly as written.
        /// </summary>
        protected void CreateHttpErrorHandlingOptions()
        {
            Func<string, string> shortDesc = srcName => srcName;

            CreatePropertySafe("ContinueOn404Error", shortDesc("Continue when a 404 (Not Found) error occurs"), false, "", true);

            CreatePropertySafe("ContinueOnAnyError", shortDesc("Continue when any error occurs"), false, "", true);

            // Although the name carries 404, this property controls message matching.
            // LoadHttpErrorHandlingOptions reads this same name into ContineOnErrorForMessage, so
            // the two names must stay equal.
            CreatePropertySafe("ContinueOn404ErrorMatchMessage", shortDesc("Continue when the error message contains the text to match"), false, "", true);

            CreatePropertySafe("ContinueOnErrorForStatusCode", shortDesc("Continue when the error status code matches"), false, "", true);

            CreatePropertySafe("ConsumeResponseOnError", shortDesc("Read the response body when an error occurs"), false, "", true);

            CreatePropertySafe("ErrorStatusCodeToMatch", shortDesc("Error status code to match"), 404, "", true);
            CreatePropertySafe("ErrorStatusCodeToMatchRegex", shortDesc("Regular expression for error status codes to match"), "", "", true);
            CreatePropertySafe("ErrorSubstringToMatch", shortDesc("Text to match in the error message"), "", "", true);
        }


        /// <summary>
        /// Builds a new HttpErrorHandlingOptions on each call from the stored properties. A missing
        /// property yields the creation default: for example, ErrorStatusCodeToMatch becomes 404,
        /// the regex and substring become empty strings, and every switch becomes false.
        /// </summary>
        protected HttpErrorHandlingOptions LoadHttpErrorHandlingOptions()
        {
            HttpErrorHandlingOptions errOpt = new HttpErrorHandlingOptions();

            errOpt.ContineOn404Error = GetProperty("ContinueOn404Error", false);
            errOpt.ContineOnAnyError = GetProperty("ContinueOnAnyError", false);
            errOpt.ContineOnErrorForStatusCode = GetProperty("ContinueOnErrorForStatusCode", false);
            errOpt.ContineOnErrorForMessage = GetProperty("ContinueOn404ErrorMatchMessage", false);
            errOpt.ErrorStatusCodeToMatch = GetProperty("ErrorStatusCodeToMatch", 404);
            errOpt.ErrorStatusCodeToMatchRegex = GetProperty<string>("ErrorStatusCodeToMatchRegex", "");
            errOpt.ErrorSubstringToMatch = GetProperty<string>("ErrorSubstringToMatch", "");
            errOpt.ConsumeResponseOnError = GetProperty("ConsumeResponseOnError", false);

            return errOpt;
        }

        /// <summary>
        /// Checks each listed external column name against the first input's mappings and stops at
        /// the first unmapped one. It fires the default message or funGetCustomMsg(colName) for
        /// that column. A null or empty list is valid. Example: cols {Id, Name} with only Id mapped
        /// fires one error naming Name and returns VS_ISBROKEN.
        /// </summary>
        protected DTSValidationStatus ValidateForRequiredInputColumnsAreMapped(List<string> cols, Func<string, string> funGetCustomMsg = null)
        {
            if (cols == null)
                return DTSValidationStatus.VS_ISVALID;

            IDTSInput100 input = GetInput();
            foreach (string colName in cols)
            {
                if (!SsisHelper.IsExternalColumnMapped(input, colName))
                {
                    if (funGetCustomMsg == null)
                        FireError(string.Format("Please input column '{0}' to map one input column.", colName));
                    else
                        FireError(funGetCustomMsg(colName));

                    return DTSValidationStatus.VS_ISBROKEN;
                }
            }

            return DTSValidationStatus.VS_ISVALID;
        }

        /// <summary>
        /// Name-keyed cache over FirstInputColInfos, filled on the first lookup.
        /// </summary>
        Dictionary<string, IColumnInfo> _inputColLookupByName = null;
        /// <summary>
        /// The cache is rebuilt whenever it is null or empty, so an input without columns is
        /// rescanned on every call. Among duplicate names the first column wins, unless
        /// throwErrOnDuplicate asks for an exception; that flag only matters on the call that
        /// builds the cache. An unknown name throws KeyNotFoundException from the dictionary
        /// indexer.
        /// </summary>
        protected IColumnInfo GetInputColInfoByName(string name, bool throwErrOnDuplicate = false)
        {
            if (_inputColLookupByName == null || _inputColLookupByName.Count <= 0)
            {
                _inputColLookupByName = new Dictionary<string, IColumnInfo>();

                // FirstInputColInfos stays null until LoadInputCols runs; until then the cache
                // remains empty and every lookup throws.
                List<IColumnInfo> colInfos = FirstInputColInfos;
                if (colInfos != null)
                {
                    foreach (IColumnInfo col in colInfos)
                    {
                        if (_inputColLookupByName.ContainsKey(col.Name))
                        {
                            if (throwErrOnDuplicate)
                                throw new Exception("Column already exists '" + col.Name + "' in the list. Name must be unique!");
                            continue;
                        }

                        _inputColLookupByName.Add(col.Name, col);
                    }
                }
            }

            return _inputColLookupByName[name];
        }

        /// <summary>
        /// Column list of the first attached input found by LoadInputCols. It is the same list
        /// object held in that InputInfo, so changes through either reference show in both.
        /// </summary>
        protected List<IColumnInfo> FirstInputColInfos { get; private set; }

        /// <summary>
        /// Set from the LoggingMode property by LoadLoggingProperties, and read by LogInfo to
        /// filter messages.
        /// </summary>
        public LoggingMode LoggingMode { get; set; }

        #endregion
        public string ClassName { get; set; }

        public bool SupportOutput { get; set; }

        public ComponentType ComponentType { get; set; }

        public bool SupportErrorOutput { get; set; }

        public bool SupportConnection { get; set; }

        public bool IsConnectionOptional { get; set; }

        public bool SupportExternalMetadata { get; set; }

        /// <summary>
        /// True gives the default output its own buffer (SynchronousInputID 0). False binds it to
        /// the input, so rows pass through in the input's buffer.
        /// </summary>
        public bool IsAsyncTransform { get; set; }
        /// <summary>
        /// When true, ReinitializeMetaData selects every upstream column of the first input as
        /// read-only.
        /// </summary>
        protected virtual bool AlwaysUseAllVirtualInputColumns { get; set; }
        /// <summary>
        /// When true, CreateInputs does not tie an error output to the input, DeleteOutput allows
        /// removal, and HandleErrOut copies error row values from the failed Record instead of from
        /// the input buffer.
        /// </summary>
        protected bool HasAsyncOutputs { get; set; }


        /// <summary>
        /// Keyed by input ID. It is null until LoadInputCols runs, and GetCachedInputInfo and
        /// GetInputColInfos take null as the signal to load.
        /// </summary>
        protected Dictionary<int, InputInfo> _inputInfoLookup = null;
        /// <summary>
        /// One entry per input column: the error buffer index to write that value to, or -1. It is
        /// attached to each PipelineException so that SetOutputColumns can copy the record into the
        /// error buffer.
        /// </summary>
        protected List<int> _inputToErrRowsOutputBufferIdxLookup = null;

        /// <summary>
        /// Replaced by CalculateErrorHandlingOptions or CalculateOutputErrorHandlingOptions.
        /// ProcessRecordsWithErrRedirect reads it and resets it after walking the kept rows.
        /// </summary>
        protected ErrorHandlingOptions _errorHandlingOptions = null;

        protected InputInfo GetInputInfo(int inputId)
        {
            return _inputInfoLookup[inputId];
        }



        /// <summary>
        /// When true, LoadInputCols also copies an external column's custom properties onto the
        /// column info.
        /// </summary>
        protected bool SupportCustomPropsForExtCols;

        /// <summary>
        /// Filled by LoadCommonProperties only for classes implementing ISupportMetaScanOptions;
        /// otherwise it stays null.
        /// </summary>
        protected MetaDataScanOptions ScanOptions;

        /// <summary>
        /// _start is set in PreExecute and is the default base of the elapsed time in LogSummary.
        /// </summary>
        protected DateTime _start;
        protected DateTime _end;

        /// <summary>
        /// Running row counter. ResetData zeroes it, and it is reported as the error row number and
        /// as the row total in LogSummary.
        /// </summary>
        protected long _rowIdx = 0;
        protected int _inputConsumed = 0;

        protected long _inserted = 0;
        protected long _updated = 0;
        protected long _deleted = 0;
        /// <summary>
        /// Raised once per HandleRowDisposition call, even when the component has no error output
        /// support. LogSummary shows it when it is above zero.
        /// </summary>
        protected long _errors = 0;

        protected List<IColumnInfo> _outColInfos; //Collection of output columns metadata
        protected Dictionary<string, IColumnInfo> _outColInfoLookupByName; //In-Memory lookup dictionary for output columns by column name
        protected Dictionary<int, IColumnInfo> _outColInfoLookupById; //In-Memory lookup dictionary for output columns by column id
        protected Dictionary<int, IColumnInfo> _outColInfoLookupByBuffIdx; //In-Memory lookup dictionary for output columns by buffer column index
        protected List<object[]> _outColsValues; //In-Memory column values used for async outputs (Response OUT / Error OUT)
        /// <summary>
        /// Output columns by name. HandleErrorForOutput uses it to pass the failing column's
        /// lineage ID and name.
        /// </summary>
        private Dictionary<string, IDTSOutputColumn100> _outDtsColLookupByName;

        /// <summary>
        /// Rows of the current batch kept in memory. The redirect helpers walk them in order, move
        /// the buffer cursor back to match, send failed rows to the error path, and then clear the
        /// list.
        /// </summary>
        protected List<Record> _rows = null;
        /// <summary>
        /// Batches processed. LogSummary divides _rowIdx by _batchCount - 1 when that is above
        /// zero.
        /// </summary>
        protected int _batchCount = 0;
        /// <summary>
        /// Set by CacheErrPosition when an error or truncation disposition is Redirect Row. When it
        /// is false, no error column indexes are resolved.
        /// </summary>
        protected bool _errOutputUsed;

        /// <summary>
        /// Connection manager found by AcquireConnectionsInternal; ReleaseConnectionsInternal hands
        /// the connection back through it.
        /// </summary>
        private ConnectionManager _conMgr;
        /// <summary>
        /// Connection acquired from the manager, and null outside the acquire/release pair.
        /// ValidateForDestination checks it to decide whether external columns must already exist.
        /// </summary>
        protected object m_connection
        {
            get { return _connection; }
            set { _connection = value; }
        }
        private object _connection;

        /// <summary>
        /// Names of the error output columns. CreateErrorOutputColumns and CacheErrPosition use the
        /// same names as literal strings, so the constants and the literals must agree.
        /// </summary>
        public const string COL_ERR_DATA = "ErrorRawData";
        public const string COL_ERR_COL_NAME = "ErrorColumnName";
        public const string COL_ERR_MSG = "ErrorMessage";

        /// <summary>
        /// When set, CreatePropertySafe skips every property this returns false for. Whenever
        /// GetPropertyDefaultValueFun is set, the string, generic and int GetProperty overloads
        /// call this delegate and return that function's value for a skipped name.
        /// </summary>
        protected Func<string, bool> ShouldCreatePropertyFun = null;
        protected Func<string, object> GetPropertyDefaultValueFun = null;
        /// <summary>
        /// Run-time handles filled by PreCacheForPrimeInput, PreCacheForPrimeOutput and
        /// CacheErrPosition. The error routing methods read them instead of taking them as
        /// parameters.
        /// </summary>
        protected IDTSInput100 Input = null;
        protected IDTSOutput100 Output = null;
        protected IDTSOutput100 OutputErr = null;
        protected PipelineBuffer Buffer = null;
        protected PipelineBuffer BufferErr = null;
        /// <summary>
        /// Design-time handles, set when the default input or output is created and when output
        /// columns are loaded.
        /// </summary>
        protected IDTSInput100 _input;
        protected IDTSOutput100 _output;
        private Dictionary<string, IDTSCustomProperty100> _metadataPropLookup;  //Caching of properties for better performance (so we don't query ssis for each propertey during execution)
        protected bool _errOutputAttached;
        /// <summary>
        /// _outputColIdxMap[i] is the buffer index of output column i, and _outputColTypes[i] is
        /// its SSIS type. HandleErrOut uses both to copy a failing row into the error buffer.
        /// </summary>
        private int[] _outputColIdxMap;
        private DataType[] _outputColTypes;
        protected int[] _outputIDs = null;
        protected PipelineBuffer[] _buffers = null;
        /// <summary>
        /// Metadata version as stored before PerformUpgrade overwrote it with the current version.
        /// </summary>
        protected int _prevVersion;
        /// <summary>
        /// Property creator kept by ProvideComponentPropertiesInternal so that PerformUpgrade
        /// reruns the same one. Without it, PerformUpgrade uses CreateDefaultProperties.
        /// </summary>
        private Action m_PerformUpgradeFunc;
        /// <summary>
        /// Lineage IDs and buffer indexes of the three error columns. -1 means not resolved, and
        /// SetExtraErrorInfo skips any column whose index is below 0.
        /// </summary>
        private int ErrColNameColumnLineageId = -1;
        private int ErrMessageColumnLineageId = -1;
        private int ErrRawDataColumnLineageId = -1;
        private int ErrColNameColumnIndex = -1;
        private int ErrMessageColumnIndex = -1;
        private int ErrRawDataColumnIndex = -1;
        protected int OutBufferID = -1;
        protected int OutputID = -1;
        protected int InputID = -1;
        protected int ErrorOutputID = -1;

        /// <summary>
        /// Lengths used when creating the error message and error column name columns. They are
        /// also the cut lengths when a value raises DoesNotFitBufferException.
        /// </summary>
        private int ErrColMsgLen = 4000;
        private int ErrColNameLen = 128;

        /// <summary>
        /// Only stores the shape flags; metadata is built later, in ProvideComponentProperties. A
        /// failure while setting up the assembly resolver is swallowed so that construction does
        /// not fail on that step.
        /// </summary>
        protected PipelineComponentBase(string className, ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, bool connectionOptional = true)
        {
            ClassName = className;
            ComponentType = componentType;
            SupportErrorOutput = supportErrorOutput;
            SupportConnection = supportConnection;
            IsConnectionOptional = connectionOptional;
            SupportExternalMetadata = supportExternalMetadata;
            IsAsyncTransform = isAsyncTransform;

            try
            {
                SsisHelper.InitAssemblyResolver(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// When set, this instance acts for another component: metadata, buffer manager, variable
        /// dispenser and error output lookups all go to that component.
        /// </summary>
        PipelineComponentBase _baseComponent = null;

        /// <summary>
        /// Copies the other component's current buffer, logging settings and shape flags once;
        /// later changes there to those copied values are not seen here. Metadata and buffer
        /// manager accessors keep reading through _baseComponent on every call.
        /// </summary>
        public void InitAlternateMembers(PipelineComponentBase baseComponent)
        {
            _baseComponent = baseComponent;
            Buffer = baseComponent.Buffer;
            LoggingMode = baseComponent.LoggingMode;
            LogLevel = baseComponent.LogLevel;
            this.PrefixTimestamp = baseComponent.PrefixTimestamp;
            ComponentType = baseComponent.ComponentType;
            SupportConnection = baseComponent.SupportConnection;
            SupportErrorOutput = baseComponent.SupportErrorOutput;
            SupportExternalMetadata = baseComponent.SupportExternalMetadata;

        }


        /// <summary>
        /// Prefers the owning component's buffer manager, so buffer indexes resolve against the
        /// buffers that component runs with.
        /// </summary>
        IDTSBufferManager100 MyBufferManager
        {
            get
            {
                if (_baseComponent != null)
                    return _baseComponent.BufferManager;

                return BufferManager;
            }
        }

        public bool PrefixTimestamp { get; set; }
        public LogDetailLevel LogLevel { get; set; }


        /// <summary>
        /// Used by ValidatePlaceHolders. The other variable helpers in this class use this
        /// instance's VariableDispenser directly.
        /// </summary>
        private IDTSVariableDispenser100 VariableDispenserInstance
        {
            get
            {
                if (_baseComponent != null)
                    return _baseComponent.VariableDispenser;

                return VariableDispenser;
            }
        }


        /// <summary>
        /// Sends every kept in-memory row to the error path as a PipelineException carrying the
        /// row. The destination handler runs in async mode (sync false), so the buffer cursor is
        /// never moved. It does nothing when no rows are kept and clears the list afterwards.
        /// CommonUtil.GetError is tried for a fuller message, with the exception's Message kept if
        /// it throws.
        /// </summary>
        protected void RedirectMemoryRows(Exception ex1)
        {
            if (_rows == null || _rows.Count == 0)
                return;

            string err = ex1.Message;
            try
            {
                err = CommonUtil.GetError(ex1);
            }
            catch { }

            foreach (Record headerRec in _rows)
            {
                PipelineException q = new PipelineException(err, headerRec);
                q.BufferIndexLookup = _inputToErrRowsOutputBufferIdxLookup;
                bool errorIgnoredButNotRedirected = false;
                // The count starts at 0 for each row, so HandleErrOut adds a new error buffer row
                // for every redirected record.
                int errorBufferRowCnt = HandleDestError(0, q, ref errorIgnoredButNotRedirected, false);
            }
            _rows.Clear();
        }


        /// <summary>
        /// Rewinds the cursor to the first kept row, then redirects each kept row in sync mode and
        /// advances after each one, so that DirectErrorRow acts on the matching buffer row.
        /// Example: with 10 buffer rows, 3 kept rows and lastRowReached true, the cursor moves to 7
        /// and rows 7, 8 and 9 are redirected. A null list returns at once; an empty list only
        /// moves the cursor.
        /// </summary>
        protected void RedirectBufferRows(Exception ex1, PipelineBuffer buffer, bool lastRowReached)
        {
            if (_rows == null)
                return;

            if (lastRowReached)
                buffer.CurrentRow = buffer.RowCount - _rows.Count;
            else
                buffer.CurrentRow = buffer.CurrentRow - _rows.Count;     //Reset row cursor

            foreach (Record row in _rows)
            {
                PipelineException q = new PipelineException(ex1.Message, row);
                q.BufferIndexLookup = _inputToErrRowsOutputBufferIdxLookup;

                bool errorIgnoredButNotRedirected = false;
                int errorBufferRowCnt = HandleDestError(0, q, ref errorIgnoredButNotRedirected, true);

                buffer.NextRow();
            }

            _rows.Clear();
        }

        /// <summary>
        /// First entry of the lookup, or null when no columns are loaded or no input was attached.
        /// </summary>
        protected InputInfo GetInputInfo()
        {
            if (_inputInfoLookup == null || _inputInfoLookup.Count <= 0)
                return null;

            return _inputInfoLookup.First().Value;
        }

        /// <summary>
        /// Builds the error options from the cached Input, or from the first input in metadata
        /// before Input is cached. Error and truncation dispositions combine: Ignore Failure on
        /// either sets both flags, Redirect Row sets only EnableErrorHandling, and Fail Component
        /// sets neither. Without any input the options keep their defaults.
        /// </summary>
        private void CalculateErrorHandlingOptions()
        {
            _errorHandlingOptions = new ErrorHandlingOptions();

            IDTSInput100 input = this.Input;
            if (input == null)
            {
                if (this.ComponentMetaData.InputCollection.Count > 0)
                    input = this.ComponentMetaData.InputCollection[0];
            }

            if (input == null)
                return;

            _errorHandlingOptions.SwitchToRowByRowOnBatchFail = GetProperty("SwitchToRowByRowOnBatchFail", false);  //Takes value of the property not bool

            switch (input.ErrorRowDisposition)
            {
                case DTSRowDisposition.RD_IgnoreFailure:
                    _errorHandlingOptions.EnableIgnoreFailure = true;
                    _errorHandlingOptions.EnableErrorHandling = true;
                    break;
                case DTSRowDisposition.RD_RedirectRow:
                    _errorHandlingOptions.EnableErrorHandling = true;
                    break;
            }

            switch (input.TruncationRowDisposition)
            {
                case DTSRowDisposition.RD_IgnoreFailure:
                    _errorHandlingOptions.EnableIgnoreFailure = true;
                    _errorHandlingOptions.EnableErrorHandling = true;
                    break;
                case DTSRowDisposition.RD_RedirectRow:
                    _errorHandlingOptions.EnableErrorHandling = true;
                    break;
            }

            // Support means the concrete class implements ISupportRowByRowOnBatchFail; whether to
            // switch is the separate property read above.
            if (this as ISupportRowByRowOnBatchFail != null)
                _errorHandlingOptions.SupportRowByRowOnBatchFail = true;
        }



        /// <summary>
        /// Same combination rules as CalculateErrorHandlingOptions, but read from the main output.
        /// PreCacheForPrimeOutput calls it for components that produce rows.
        /// </summary>
        private void CalculateOutputErrorHandlingOptions()
        {
            _errorHandlingOptions = new ErrorHandlingOptions();

            IDTSOutput100 output = this.Output;
            if (output == null)
            {
                if (this.ComponentMetaData.OutputCollection.Count > 0)
                    output = this.GetOutput();
            }

            if (output == null)
                return;

            _errorHandlingOptions.SwitchToRowByRowOnBatchFail = GetProperty("SwitchToRowByRowOnBatchFail", false);  //Takes value of the property not bool

            switch (output.ErrorRowDisposition)
            {
                case DTSRowDisposition.RD_IgnoreFailure:
                    _errorHandlingOptions.EnableIgnoreFailure = true;
                    _errorHandlingOptions.EnableErrorHandling = true;
                    break;
                case DTSRowDisposition.RD_RedirectRow:
                    _errorHandlingOptions.EnableErrorHandling = true;
                    break;
            }

            switch (output.TruncationRowDisposition)
            {
                case DTSRowDisposition.RD_IgnoreFailure:
                    _errorHandlingOptions.EnableIgnoreFailure = true;
                    _errorHandlingOptions.EnableErrorHandling = true;
                    break;
                case DTSRowDisposition.RD_RedirectRow:
                    _errorHandlingOptions.EnableErrorHandling = true;
                    break;
            }

            if (this as ISupportRowByRowOnBatchFail != null)
                _errorHandlingOptions.SupportRowByRowOnBatchFail = true;
        }

        /// <summary>
        /// Writes each record value to the buffer at lookup[c] and skips columns whose lookup entry
        /// is negative; lookup needs at least as many entries as the record has columns. If the
        /// typed write throws, the raw value is assigned directly, and an exception from that
        /// assignment reaches the caller. continueOnErr is not read in this method.
        /// </summary>
        protected void SetOutputColumns(Record record, List<int> lookup, PipelineBuffer buff, bool continueOnErr = false)
        {
            for (int c = 0; c < record.Columns.Count; c++)
            {
                object val = record.Values[c];
                ColumnInfoBase col = (ColumnInfoBase)record.Columns[c];


                int buffIndex = lookup[c];

                if (buffIndex >= 0)
                {
                    try
                    {

                        // Example: an empty string for a DT_I4 column becomes null, so the cell is
                        // left empty instead of failing conversion, while an empty string for a
                        // string column is kept as is.
                        if (EnableBlankTypeHandling)
                        {
                            string str = val as string;
                            if (str != null && str.Length == 0)
                            {
                                SsisDataType colType = col.DataTypeBase;

                                if (SsisCommonUtil.IsNumericDataType(colType)
                                    || SsisCommonUtil.IsDateTimeDataType(colType)
                                    || SsisCommonUtil.IsBoolDataType(colType))
                                    val = null;

                            }
                        }


                        buff.SetSsisValueEx(buffIndex, val, col.DataType);
                    }
                    catch (System.Exception)
                    {
                        buff[buffIndex] = val;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to ProcessRecordsWithErrRedirect with no good-row handler and the cursor reset
        /// turned on.
        /// </summary>
        protected bool RedirectErrorRowsIfNeeded(int errorBufferRowCnt, bool errorIgnoredButNotRedirected, bool redirectAll, Exception ex, bool buffLastRowReached, bool clearRows = false)
        {
            return ProcessRecordsWithErrRedirect(errorBufferRowCnt, errorIgnoredButNotRedirected, redirectAll, ex, buffLastRowReached, clearRows);
        }

        /// <summary>
        /// Takes one of two paths. With no good-row handler, and with error handling off or neither
        /// bad rows nor a full-batch redirect, only the batch exception, if any, goes to
        /// HandleDestError. Otherwise the cursor is rewound to the first kept row, and the rows are
        /// walked in order. Rows marked IsErrRow, or every row on a full-batch redirect, go to
        /// HandleDestError with their own exception or the batch exception; the rest go to
        /// RedirectGoodHandler. Returns whether an error was ignored instead of redirected.
        /// </summary>
        protected bool ProcessRecordsWithErrRedirect(int errorBufferRowCnt, bool errorIgnoredButNotRedirected, bool redirectFullBatchToErrOut, Exception ex, bool buffLastRowReached, bool clearRows = false, Action<Record> RedirectGoodHandler = null, bool resetBufferIdx = true)
        {
            try
            {
                if (RedirectGoodHandler == null && (!_errorHandlingOptions.EnableErrorHandling || !(_errorHandlingOptions.HasBadRows | redirectFullBatchToErrOut)))
                {
                    if (ex != null)
                    {
                        int errBufferCnt = HandleDestError(errorBufferRowCnt, ex, ref errorIgnoredButNotRedirected);
                    }
                }
                else
                {
                    // With nothing kept there is nothing to walk, so it returns false before the
                    // cursor moves; clearRows is still honoured by the outer finally.
                    if (_rows.Count <= 0)
                        return false;

                    // -1 leaves the cursor where the walk ends; otherwise the caller's position is
                    // saved and restored in the finally block.
                    int orgBuffIdx = -1;     //Reset Buffer Row Idx
                    if (buffLastRowReached)
                        orgBuffIdx = -1;
                    else
                        orgBuffIdx = Buffer.CurrentRow;

                    try
                    {

                        // Rewinding assumes the kept rows are the last rows read, ending at the
                        // current row or at the buffer end. Example: cursor 9 with 4 kept rows
                        // moves to 6; at the buffer end of a 10-row buffer with 4 kept rows it
                        // also moves to 6.
                        if (resetBufferIdx)
                        {
                            if (buffLastRowReached)
                                Buffer.CurrentRow = Buffer.RowCount - _rows.Count;
                            else
                                Buffer.CurrentRow = Buffer.CurrentRow - (_rows.Count - 1);     //Reset row cursor
                        }

                        foreach (Record headerRec in _rows)
                        {
                            if (headerRec.IsErrRow || redirectFullBatchToErrOut)
                            {
                                HandleDestError(errorBufferRowCnt, headerRec.Exception ?? ex, ref errorIgnoredButNotRedirected);
                            }
                            else
                            {
                                if (RedirectGoodHandler != null)
                                    RedirectGoodHandler(headerRec);
                            }

                            Buffer.NextRow();
                        }
                    }
                    finally
                    {
                        if (orgBuffIdx >= 0)
                            Buffer.CurrentRow = orgBuffIdx; //Restore org row index so next time framework don't start from first! (producing duplicate rows)
                        // Runs even when the loop throws, so the options are reset after every
                        // walk of the kept rows.
                        _errorHandlingOptions.Reset();
                    }
                }
            }
            finally
            {
                // Clearing happens on every exit path, including the early return and exceptions,
                // but only when clearRows is true.
                if (clearRows && _rows != null)
                    _rows.Clear();
            }

            return errorIgnoredButNotRedirected;

        }


        /// <summary>
        /// Loads input columns on the first call only; later calls return the cached first input
        /// even when a different loader is passed. First() throws when no input was attached.
        /// </summary>
        protected InputInfo GetCachedInputInfo(Action<IDTSInputColumn100, IColumnInfo> inputColumnPropLoader)
        {
            if (_inputInfoLookup == null)
                LoadInputCols(inputColumnPropLoader);

            return _inputInfoLookup.First().Value;  //returns first input
        }

        /// <summary>
        /// An input ID that LoadInputCols did not load throws from the dictionary indexer.
        /// </summary>
        protected List<IColumnInfo> GetColInfos(int inputId)
        {
            return _inputInfoLookup[inputId].InColInfos;
        }

        /// <summary>
        /// Linear search of the input's columns. A column matches on lineage ID, or on name when
        /// colName is given, whichever comes first in column order. Returns null when nothing
        /// matches; an unknown inputId throws from the indexer.
        /// </summary>
        protected IColumnInfo GetColInfo(int inputId, int columnLineageId, string colName = null)
        {
            InputInfo info = _inputInfoLookup[inputId];
            if (info != null)
            {
                foreach (IColumnInfo col in info.InColInfos)
                {
                    if (col.LineageId == columnLineageId)
                        return col;

                    if (colName != null)
                    {
                        if (col.Name == colName)
                            return col;
                    }
                }
            }

            return null; //id not found
        }


        /// <summary>
        /// ensureLoaded triggers a load only for destinations, and force first discards the cache
        /// so that load rereads the metadata. For other component types, or when nothing is loaded,
        /// the result is null.
        /// </summary>
        protected List<IColumnInfo> GetInputColInfos(bool ensureLoaded = false, bool force = false)
        {
            if (ensureLoaded)
            {
                if (force)
                    _inputInfoLookup = null;

                if (ComponentType == ComponentType.Destination && _inputInfoLookup == null)
                    LoadInputCols(null);
            }

            var info = GetInputInfo();
            if (info == null)
                return null;

            return info.InColInfos;
        }

        /// <summary>
        /// Returns the input's column objects keyed by lineage ID, not by name.
        /// </summary>
        protected Dictionary<int, IDTSInputColumn100> GetColLookupByName(int inputId)
        {
            return _inputInfoLookup[inputId].InDtsColLookupByLineageId;

        }

        /// <summary>
        /// Replaces variable placeholders in one pass, reporting problems through FireWarning and
        /// progress through FireInformation.
        /// </summary>
        protected string ReplaceVariablePlaceholders(string text, DateTimeConversionArg dateTimeConversionArg = null, bool processDirect = true)
        {
            return SsisHelper.ReplacePlaceHolders(text, VariableDispenser, FireWarning, false, null, dateTimeConversionArg, processDirect, FireInformation);
        }

        /// <summary>
        /// With recursive, placeholders that the values bring in are replaced too, until the text
        /// no longer changes.
        /// </summary>
        protected string ReplaceVariablePlaceholders(string text, bool recursive)
        {
            // Each pass resolves placeholders that earlier values brought in. Example: a
            // placeholder for A whose value holds a placeholder for B becomes B's text on the
            // first pass and B's value on the second; the loop stops when a pass changes nothing.
            string replaced = ReplaceVariablePlaceholders(text);
            while (recursive && replaced != text)
            {
                text = replaced;
                replaced = ReplaceVariablePlaceholders(text);
            }
            return replaced;
        }

        /// <summary>
        /// Records the end time. LogSummary measures up to the current time rather than to _end.
        /// </summary>
        public override void PostExecute()
        {
            _end = DateTime.Now;

            base.PostExecute();
        }

        /// <summary>
        /// Marks the start that LogSummary measures elapsed time from, unless it is given a custom
        /// date.
        /// </summary>
        public override void PreExecute()
        {
            _start = DateTime.Now;

            base.PreExecute();
        }

        /// <summary>
        /// Looks only at the first runtime connection slot.
        /// </summary>
        protected bool IsValidConnectionAssigned()
        {
            return this.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager != null;
        }

        /// <summary>
        /// Zeroes the counters used by LogSummary and error numbering. Timestamps and the kept rows
        /// are left as they are.
        /// </summary>
        protected virtual void ResetData()
        {
            _rowIdx = 0;
            _batchCount = 0;
            _inserted = 0;
            _updated = 0;
            _deleted = 0;
            _errors = 0;

            _inputConsumed = 0;
        }

        public DataType ToDtsType(SsisDataType dt)
        {
            return SsisHelper.ToDtsType(dt);
        }


        /// <summary>
        /// Both sort helpers return new lists and leave the order of the passed list unchanged.
        /// </summary>
        protected List<IColumnInfo> GetSortedInputColInfosById(List<IColumnInfo> columnInfos)
        {
            return columnInfos.OrderBy(e => e.Id).ToList();
        }

        protected List<IColumnInfo> GetSortedInputColInfosByBuffIndex(List<IColumnInfo> columnInfos)
        {
            return columnInfos.OrderBy(e => e.BufferColumnIndex).ToList();
        }

        /// <summary>
        /// Rebuilds column info for every attached input and skips unattached ones. Each entry gets
        /// name, type, length, lineage ID, mapped column ID, the buffer index when a buffer manager
        /// is available, and a copy of the external column when mapped. The loader runs last, so it
        /// can override any of these. addId copies the column ID, which GetSortedInputColInfosById
        /// sorts on.
        /// </summary>
        protected void LoadInputCols(Action<IDTSInputColumn100, IColumnInfo> inputColumnPropLoader, bool addId = false)
        {
            _inputInfoLookup = new Dictionary<int, InputInfo>();
            FirstInputColInfos = null;

            foreach (IDTSInput100 input in this.ComponentMetaData.InputCollection)
            {
                if (!input.IsAttached)
                    continue;

                var inputInfo = new InputInfo(input.ID);
                _inputInfoLookup.Add(input.ID, inputInfo);

                if (FirstInputColInfos == null)
                    FirstInputColInfos = inputInfo.InColInfos;

                IDTSExternalMetadataColumnCollection100 extMetaCol = input.ExternalMetadataColumnCollection;
                // Given the >0 mapping test below, columns without an external mapping sort before
                // mapped ones, and mapped columns follow in external column ID order.
                foreach (IDTSInputColumn100 iCol in input.InputColumnCollection.Cast<IDTSInputColumn100>().OrderBy(e => e.ExternalMetadataColumnID).ToList())
                {
                    // Add throws on a repeated lineage ID, which aborts the whole load.
                    inputInfo.InDtsColLookupByLineageId.Add(iCol.LineageID, iCol);

                    var colInfo = new ColumnInfoBase()
                    {
                        Name = iCol.Name,
                        DataType = iCol.DataType,
                        Length = iCol.Length
                    };
                    if (addId)
                        colInfo.Id = iCol.ID;

                    colInfo.LineageId = iCol.LineageID;

                    colInfo.MappedColumnId = SsisHelper.GetMappedColumnId(iCol);


                    // Without a buffer manager the index keeps its default value, so buffer
                    // positions are only known when the manager exists.
                    if (MyBufferManager != null)
                    {
                        colInfo.BufferColumnIndex = MyBufferManager.FindColumnByLineageID(input.Buffer, iCol.LineageID);
                    }

                    if (iCol.ExternalMetadataColumnID > 0)
                    {
                        //External column means mapped external column (Source or Destination table) in SSIS Task or Component

                        IDTSExternalMetadataColumn100 extCol = extMetaCol.GetObjectByID(iCol.ExternalMetadataColumnID);
                        colInfo.ExternalColumn = new ColumnInfoBase(extCol.Name, extCol.DataType, extCol.Length, extCol.Precision, extCol.Scale, extCol.CodePage) { Id = extCol.ID };

                        if (SupportCustomPropsForExtCols)
                            SsisHelper.LoadCustomProps(colInfo.ExternalColumn, extCol.CustomPropertyCollection);
                    }

                    if (inputColumnPropLoader != null)
                        inputColumnPropLoader(iCol, colInfo);

                    inputInfo.InColInfos.Add(colInfo);
                }

            }
        }

        /// <summary>
        /// Returns the passed list unchanged when there is one. Otherwise the result always has
        /// three items, with None in any slot not passed.
        /// </summary>
        protected List<LicenseType> GetLicenseTypes(LicenseType lc1 = LicenseType.None, LicenseType lc2 = LicenseType.None,
            LicenseType lc3 = LicenseType.None, List<LicenseType> licTypes = null)
        {
            if (licTypes != null)
                return licTypes;

            return new List<LicenseType>
            {
                lc1,
                lc2,
                lc3,
            };
        }

        /// <summary>
        /// A fourth licence type in place of the list.
        /// </summary>
        protected List<LicenseType> GetLicenseTypes(LicenseType lc1, LicenseType lc2, LicenseType lc3, LicenseType lc4)
        {
            return GetLicenseTypes(lc1, lc2, lc3, new List<LicenseType> { lc4 });
        }

        /// <summary>
        /// With withProducts, the PowerPack's product licences follow the three types.
        /// </summary>
        protected List<LicenseType> GetLicenseTypes(LicenseType lc1, LicenseType lc2, LicenseType lc3, bool withProducts)
        {
            // Concat keeps the order: the three given types first, then the default product
            // licences when withProducts is true. None values are kept.
            return new List<LicenseType> { lc1, lc2, lc3 }.Concat(withProducts ? LicenseGroups.DefaultProducts : new List<LicenseType>()).ToList();
        }

        /// <summary>
        /// Passes the empty loader, so output columns get only what LoadOutputColsInternal sets.
        /// </summary>
        public void LoadOutputCols()
        {
            LoadOutputCols(OutputColumnPropLoader);
        }

        void OutputColumnPropLoader(IDTSOutputColumn100 outputCol, ColumnInfoBase colInfo)
        {
        }

        /// <summary>
        /// Resolves the main output, fills every output lookup through the static helper, and
        /// remembers the output in _output.
        /// </summary>
        protected void LoadOutputCols(Action<IDTSOutputColumn100, ColumnInfoBase> outputColumnPropLoader)
        {
            IDTSOutput100 output = this.GetOutput();

            LoadOutputColsInternal(output, outputColumnPropLoader, ref _outColInfos, ref _outColInfoLookupByName, ref _outColInfoLookupById, ref _outColInfoLookupByBuffIdx, ref _outColsValues, ref _outDtsColLookupByName, MyComponentMetaData, IsAsyncTransform, ComponentType, MyBufferManager);

            _output = output;
        }


        /// <summary>
        /// Every lookup is replaced with a new collection before the null check on output, so a
        /// missing output leaves them all empty instead of holding earlier values.
        /// </summary>
        protected static void LoadOutputColsInternal(
            IDTSOutput100 output,
            Action<IDTSOutputColumn100, ColumnInfoBase> outputColumnPropLoader,
            ref List<IColumnInfo> _outColInfos,
            ref Dictionary<string, IColumnInfo> _outColInfoLookupByName,
            ref Dictionary<int, IColumnInfo> _outColInfoLookupById,
            ref Dictionary<int, IColumnInfo> _outColInfoLookupByBuffIdx,
            ref List<object[]> _outColsValues,
            ref Dictionary<string, IDTSOutputColumn100> _outDtsColLookupByName,
            IDTSComponentMetaData100 MyComponentMetaData,
            bool IsAsyncTransform,
            ComponentType ComponentType,
            IDTSBufferManager100 MyBufferManager
            )
        {


            _outColInfos = new List<IColumnInfo>();
            _outColInfoLookupByName = new Dictionary<string, IColumnInfo>();
            _outColInfoLookupById = new Dictionary<int, IColumnInfo>();
            _outColInfoLookupByBuffIdx = new Dictionary<int, IColumnInfo>();
            _outColsValues = new List<object[]>();
            _outDtsColLookupByName = new Dictionary<string, IDTSOutputColumn100>();

            IDTSInput100 input = null;

            //Asuming here only one input
            if (ComponentType == ComponentType.Transform && IsAsyncTransform == false)
            {
                input = MyComponentMetaData.InputCollection[0];
            }

            if (output == null)
                return;

            IDTSExternalMetadataColumnCollection100 extMetaCol = output.ExternalMetadataColumnCollection;

            foreach (IDTSOutputColumn100 outputCol in output.OutputColumnCollection)
            {
                // Add throws when two output columns share a name.
                _outDtsColLookupByName.Add(outputCol.Name, outputCol);


                int buffIdx;

                // A synchronous transform's output columns live in the input's buffer, so indexes
                // are resolved there; sources and async components use the output's own buffer.
                if (input != null)
                    buffIdx = MyBufferManager.FindColumnByLineageID(input.Buffer, outputCol.LineageID);
                else
                    buffIdx = MyBufferManager.FindColumnByLineageID(output.Buffer, outputCol.LineageID);


                ColumnInfoBase colInfo = new ColumnInfoBase()
                {
                    BufferColumnIndex = buffIdx,
                    Name = outputCol.Name,
                    DataType = outputCol.DataType,
                    Length = outputCol.Length,
                    Precision = outputCol.Precision,
                    Scale = outputCol.Scale
                };
                colInfo.MappedColumnId = SsisHelper.GetMappedColumnId(outputCol);

                // The loader runs before the external column is attached, so ExternalColumn is not
                // yet set when it runs.
                if (outputColumnPropLoader != null)
                    outputColumnPropLoader(outputCol, colInfo);

                // Mapped columns are keyed by their external column's name, the others by their
                // own name.
                string finalColName = string.Empty;
                if (outputCol.ExternalMetadataColumnID > 0)
                {
                    IDTSExternalMetadataColumn100 extCol = extMetaCol.GetObjectByID(outputCol.ExternalMetadataColumnID);

                    colInfo.ExternalColumn = new ColumnInfoBase(extCol.Name, extCol.DataType, extCol.Length, extCol.Precision, extCol.Scale, extCol.CodePage) { Id = extCol.ID };

                    finalColName = colInfo.ExternalColumnName;
                }
                else
                {
                    finalColName = colInfo.Name;
                }

                try
                {
                    // Two columns resolving to the same buffer index make this Add fail, and the
                    // failure is wrapped with a hint about duplicate columns.
                    _outColInfoLookupByBuffIdx.Add(colInfo.BufferColumnIndex, colInfo);
                }
                catch (Exception e)
                {
                    throw new Exception("This output column buffer idenitfier already exists in lookup. do you have duplicate columns in output?", e);
                }
                // These Adds also throw on duplicates, after the buffer-index entry for the column
                // was already added.
                _outColInfoLookupByName.Add(finalColName, colInfo);
                _outColInfoLookupById.Add(outputCol.ID, colInfo);

                _outColInfos.Add(colInfo);
            }
        }

        /// <summary>
        /// Returns true when connections are not supported. Otherwise a missing first runtime
        /// connection, or one without a connection manager, fires the matching SSIS error and
        /// throws, so this method never returns false.
        /// </summary>
        protected bool ValidateConnection()
        {
            if (!SupportConnection)
                return true;

            IDTSRuntimeConnection100 runCon;
            try
            {
                runCon = this.ComponentMetaData.RuntimeConnectionCollection[0];

            }
            catch (Exception)
            {
                bool error1;
                ErrorSupport.FireErrorWithArgs(-1071611878, out error1);
                throw new PipelineComponentHResultException(-1071611878);
            }

            if (runCon.ConnectionManager == null)
            {
                bool error1;
                ErrorSupport.FireErrorWithArgs(-1071611877, out error1, runCon.ConnectionManagerID);
                throw new PipelineComponentHResultException(-1071611877);
            }

            return true;
        }

        /// <summary>
        /// Resolves the first runtime connection's manager and asks the helper for a connection
        /// typed as T. A missing or unreadable manager fires an error and returns with m_connection
        /// null instead of throwing.
        /// </summary>
        protected void AcquireConnectionsInternal<T>(object transaction) where T : ConnectionPropBag
        {

            if (!SupportConnection)
                return;

            if (!ValidateConnection())
                return;

            m_connection = null;
            // Loaded here because the error helper below receives LogLevel.
            LoadLoggingProperties();

            try
            {
                _conMgr = SsisHelper.GetConnectionManagerFromRuntimeConnection(0, this.ComponentMetaData);
            }
            catch (Exception e)
            {
                FireError("Error getting connection manager. Details: " + e.Message);
                return;
            }

            if (_conMgr == null)
            {
                FireError("Connection manager is not selected.");
                return;
            }

            try
            {
                DtsBaseConnection bConn = _conMgr.InnerObject as DtsBaseConnection;
                // A DtsBaseConnection inner object logs through this component.
                if (bConn != null) bConn.Logger = this;

                m_connection = SsisHelper.GetConnectionManagerFromDtsConnection<T>(_conMgr);
            }
            catch (ArgumentNullException ane)
            {
                // Argument errors are reported with the cleaned message and not rethrown. Other
                // exceptions go to the helper, together with the connection as far as it was
                // created and the log level.
                string errMsg = GetCleanError(ane);
                FireError(errMsg);
            }
            catch (Exception ex)
            {
                SsisHelper.ThrowEmptyPasswordError(ex, m_connection, null, "", this.LogLevel);
            }
        }
        /// <summary>
        /// Removes the fixed phrase from the message. If the text left is exactly as long as the
        /// phrase, the original message is returned instead.
        /// </summary>
        protected static string GetCleanError(Exception ex)
        {
            var msgToRemove = "Reached end of string when an end quote was expected";
            //Remove it becuase this confuses user

            string err = ex.Message.Replace(msgToRemove, "");
            if (err.Length == msgToRemove.Length)
                err = ex.Message;

            return err;
        }

        /// <summary>
        /// Clears m_connection afterwards whenever connections are supported, whether or not a
        /// manager was found.
        /// </summary>
        protected void ReleaseConnectionsInternal()
        {
            if (!SupportConnection)
                return;

            if (_conMgr != null)
            {
                if (m_connection != null)
                {
                    // File storage connections are handed back with null instead of the connection
                    // object.
                    if (m_connection is FileStorageConnection)
                        _conMgr.ReleaseConnection(null);
                    else
                        _conMgr.ReleaseConnection(m_connection);
                }
            }

            m_connection = null;
        }

        /// <summary>
        /// Removes all inputs, outputs, custom properties and runtime connections, ignoring any
        /// failure, so the component can be rebuilt from nothing.
        /// </summary>
        protected void ResetComponent()
        {
            try
            {
                RemoveAllInputsOutputsAndCustomProperties();
                MyComponentMetaData.RuntimeConnectionCollection.RemoveAll();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Only clears the component. ProvideComponentPropertiesInternal builds inputs, outputs and
        /// properties.
        /// </summary>
        public override void ProvideComponentProperties()
        {
            ResetComponent();
        }

        /// <summary>
        /// Builds the component from nothing: base defaults, then removal of everything, then
        /// identity and version. Outputs are created before inputs so that CreateInputs can bind a
        /// synchronous output to the new input through GetOutput. Custom properties, runtime
        /// connections and then scan properties follow. The property creator is kept so that
        /// PerformUpgrade can rerun it.
        /// </summary>
        internal void ProvideComponentPropertiesInternal(string name, string description, string contactInfo, Action createInputs, Action createOutputs, Action createCustomProperties, Action createRuntimeConnections)
        {
            base.ProvideComponentProperties();
            m_PerformUpgradeFunc = createCustomProperties;
            base.RemoveAllInputsOutputsAndCustomProperties();

            // Failures while setting the connections, name, description, contact info or version
            // are ignored, so the structural steps below still run.
            try
            {
                ComponentMetaData.RuntimeConnectionCollection.RemoveAll();
                ComponentMetaData.Name = name;
                ComponentMetaData.Description = description;
                ComponentMetaData.ContactInfo = contactInfo;
                SetComponentVersion();
            }
            catch (Exception)
            {
            }

            if (createOutputs != null)
                createOutputs();

            if (createInputs != null)
                createInputs();

            if (createCustomProperties != null)
                createCustomProperties();

            if (createRuntimeConnections != null)
                createRuntimeConnections();

            if (HasMetaScanOptions)
                CreateMetaScanProperties();
        }

        private ISupportMetaScanOptions MetaScanOptionsProvider
        {
            get { return this as ISupportMetaScanOptions; }
        }

        /// <summary>
        /// Runs only for classes implementing ISupportMetaScanOptions, so the provider cast is
        /// non-null here. The custom length (1000) and ASCII (false) defaults match those
        /// LoadCommonProperties falls back to.
        /// </summary>
        private void CreateMetaScanProperties()
        {
            MetaDataScanMode defScanMode = MetaScanOptionsProvider.GetDefaultScanMode();
            SsisHelper.CreatePropertySafe(this.ComponentMetaData, "MetaScanMode", "Metadata scan mode", defScanMode, "", true);
            SsisHelper.CreatePropertySafe(this.ComponentMetaData, "CustomLength", "Custom length for string columns", 1000, "", true);
            SsisHelper.CreatePropertySafe(this.ComponentMetaData, "TreatStringAsASCII", "Treat string columns as ASCII", false, "", true);
        }

        /// <summary>
        /// Turns on dispositions, then returns the existing error output or creates one. With
        /// reCreate, an existing error output has its columns deleted and recreated. Without it, an
        /// existing one comes back untouched and skips the ID and exclusion group settings.
        /// syncInputId 0 gives the error output its own buffer; a nonzero ID binds it to that
        /// input's buffer.
        /// </summary>
        protected IDTSOutput100 CreateErrorOutput(string errOutName = "Error Output", int syncInputId = 0, int exclusionGroup = 0, bool reCreate = false)
        {
            MyComponentMetaData.UsesDispositions = true;

            IDTSOutput100 errOut;
            IDTSOutput100 output = GetErrorOutput();

            if (reCreate)
            {
                if (output != null)
                {
                    errOut = output;
                    SsisHelper.DeleteOutputColumns(MyComponentMetaData, output);
                }
                else
                {
                    errOut = MyComponentMetaData.OutputCollection.New();
                    errOut.IsErrorOut = true;
                    errOut.Name = errOutName;
                }
            }
            else
            {
                if (output != null)
                    return output;

                errOut = MyComponentMetaData.OutputCollection.New();
                errOut.IsErrorOut = true;
                errOut.Name = errOutName;
            }

            errOut.SynchronousInputID = syncInputId;
            errOut.ExclusionGroup = exclusionGroup;

            //Add Columns to Error Output
            CreateErrorOutputColumns(errOut);

            return errOut;
        }

        private bool HasLongErrorMessage
        {
            get { return this is ISupportLongErrorMessage; }
        }

        private bool HasErrorDocument
        {
            get { return this is ISupportErrorDocument; }
        }

        /// <summary>
        /// Adds or updates the error columns: the column name as a non-Unicode string of
        /// ErrColNameLen in the default code page, and the message as ntext for
        /// ISupportLongErrorMessage or as a Unicode string of ErrColMsgLen otherwise. The raw data
        /// column is added as ntext only for ISupportErrorDocument. Update-or-create lets this run
        /// again on an existing output.
        /// </summary>
        void CreateErrorOutputColumns(IDTSOutput100 errOut)
        {
            SsisHelper.UpdateOrCreateOutputColumn(errOut, new ColumnInfoBase("ErrorColumnName", DataType.DT_STR, ErrColNameLen, StringHelper.GetDefaultCodePage()));

            if (HasLongErrorMessage)
                SsisHelper.UpdateOrCreateOutputColumn(errOut, new ColumnInfoBase("ErrorMessage", DataType.DT_NTEXT));
            else
                SsisHelper.UpdateOrCreateOutputColumn(errOut, new ColumnInfoBase("ErrorMessage", DataType.DT_WSTR, ErrColMsgLen));

            if (HasErrorDocument)
                SsisHelper.UpdateOrCreateOutputColumn(errOut, new ColumnInfoBase("ErrorRawData", DataType.DT_NTEXT));
        }


        /// <summary>
        /// For sources and destinations, makes sure the error output exists and then has the helper
        /// sync its columns with the other outputs.
        /// </summary>
        protected void AddOrUpdateErrorOutputColumnsIfNeeded()
        {
            if (!SupportErrorOutput)
                return;

            EnsureErrOutput();

            SsisHelper.SyncOutputColsWithErrorOutput(MyComponentMetaData);
        }

        public override void ReleaseConnections()
        {
            ReleaseConnectionsInternal();
        }

        /// <summary>
        /// Creates the default error output only for sources and destinations; for transforms this
        /// returns null.
        /// </summary>
        private IDTSOutput100 EnsureErrOutput()
        {
            IDTSOutput100 errOut = GetErrorOutput();

            if (ComponentType == ComponentType.Source)
            {
                if (errOut == null)
                    errOut = CreateErrorOutput();

                return errOut;
            }

            if (ComponentType == ComponentType.Destination)
            {
                if (errOut == null)
                    errOut = CreateErrorOutput();

                return errOut;
            }

            return null;
        }

        public override void ReinitializeMetaData()
        {
            ReinitMetaData();
        }

        /// <summary>
        /// Handles optional outputs first. Then, if AlwaysUseAllVirtualInputColumns is set and an
        /// input exists, every upstream column not yet selected is added read-only; the inner loop
        /// matches virtual and selected columns by lineage ID.
        /// </summary>
        private void ReinitMetaData()
        {
            if (HasOptionalOutputs)
                ((ISupportOptionalOutputs)this).ReinitMetaForOptionalOutputs();

            if (!AlwaysUseAllVirtualInputColumns || this.ComponentMetaData.InputCollection.Count <= 0)
                return;

            IDTSVirtualInput100 vInput = this.ComponentMetaData.InputCollection[0].GetVirtualInput();
            IDTSInput100 input = this.ComponentMetaData.InputCollection[0];

            //Select every virtual input column which is not selected yet
            foreach (IDTSVirtualInputColumn100 vCol in vInput.VirtualInputColumnCollection)
            {
                bool found = false;
                foreach (IDTSInputColumn100 iCol in input.InputColumnCollection)
                {
                    if (vCol.LineageID == iCol.LineageID)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    SetUsageType(input.ID, vInput, vCol.LineageID, DTSUsageType.UT_READONLY);
            }
        }

        public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
            base.PrimeOutput(outputs, outputIDs, buffers);
        }

        /// <summary>
        /// Locks the variable for write and converts the value to the type of its current value,
        /// keeping it as given when conversion fails. The variable is unlocked even on error.
        /// Example: "5" on an Int32 variable is stored as 5.
        /// </summary>
        protected void SetVariable(string variableName, object objval)
        {
            IDTSVariables100 vars = null;
            VariableDispenser.LockOneForWrite(variableName, ref vars);
            try
            {
                object val = null;
                try
                {
                    val = Convert.ChangeType(objval, vars[0].Value.GetType());
                }
                catch (Exception)
                {
                    val = objval;
                }

                vars[0].Value = val;
            }
            finally
            {
                vars.Unlock();
            }
        }

        /// <summary>
        /// Returns the variable object after its lock is released, so later reads of its value
        /// happen outside the lock.
        /// </summary>
        protected IDTSVariable100 GetVariable(string variableName)
        {
            IDTSVariables100 vars = null;
            VariableDispenser.LockForRead(variableName);
            VariableDispenser.GetVariables(out vars);
            IDTSVariable100 variable = vars[0];
            vars.Unlock();
            return variable;
        }

        protected object GetVariableValue(string variableName)
        {
            IDTSVariables100 vars = null;
            VariableDispenser.LockForRead(variableName);
            VariableDispenser.GetVariables(out vars);
            object val = vars[0].Value;
            vars.Unlock();
            return val;
        }

        /// <summary>
        /// Destinations get no default output here. Other components get the default output and,
        /// when supported, an error output named after the class with its own buffer.
        /// </summary>
        protected virtual void CreateOutputs()
        {
            if (ComponentType == ComponentType.Destination) //Because we only have Error output here
                return;

            CreateDefaultOutputs(SupportExternalMetadata);

            if (SupportErrorOutput)
            {
                IDTSOutput100 errOutput = CreateErrorOutput(ClassName + "ErrorOut");
            }
        }

        /// <summary>
        /// Sources have no input. Other components get the default input; with error output support
        /// and no async outputs, the error output is tied to it with exclusion group 1. A
        /// synchronous transform's main output is bound to the input last.
        /// </summary>
        protected virtual void CreateInputs()
        {
            if (ComponentType == ComponentType.Source)
                return;

            IDTSInput100 input = CreateDefaultInput(SupportExternalMetadata);

            if (SupportErrorOutput)
                if (!HasAsyncOutputs) //We dont use input for error output when we have async output here
                {
                    // If CreateOutputs already added an error output, CreateErrorOutput returns it
                    // unchanged, so this input ID and exclusion group are not applied to it.
                    IDTSOutput100 errOutput = CreateErrorOutput(ClassName + "ErrorOut", input.ID, 1);
                }

            if (ComponentType == ComponentType.Transform)
                if (IsAsyncTransform == false)
                    GetOutput().SynchronousInputID = input.ID;

        }

        /// <summary>
        /// Creates the shared properties: the logging mode with an enum type converter, the
        /// timestamp prefix, and a variables-and-parameters entry whose value is this component
        /// with its own converter. It also adds row-by-row and optional-output properties for
        /// classes implementing those interfaces. PerformUpgrade also falls back to this method.
        /// </summary>
        protected virtual void CreateDefaultProperties()
        {
            //Logging Mode Property
            IDTSCustomProperty100 prop = SsisHelper.CreatePropertySafe(this.ComponentMetaData, "LoggingMode", "Select logging mode for SSIS (Hit F1 to Learn more)", LoggingMode.Normal, "", true);
            prop.TypeConverter = typeof(LoggingMode).AssemblyQualifiedName;

            IDTSCustomProperty100 pts = SsisHelper.CreatePropertySafe(this.ComponentMetaData, "PrefixTimestamp", "Enable this option to prefix timestamp to SSIS progress messages", false, "", true);

            IDTSCustomProperty100 pVars = SsisHelper.CreatePropertySafe(this.ComponentMetaData, "VariablesAndParameters", "", this, "", true);
            pVars.TypeConverter = typeof(VariablesAndParametersConv).AssemblyQualifiedName;

            if (HasRowByRowOnBatchFail)
            {
                IDTSCustomProperty100 pRowByRow = SsisHelper.CreatePropertySafe(this.ComponentMetaData,
                    "SwitchToRowByRowOnBatchFail",
                    "Switch to row by Row mode when batch fail (Useful when Redirect bad rows)",
                    false, "", true);
            }

            if (HasOptionalOutputs)
                ((ISupportOptionalOutputs)this).CreateOptionalOutputsProps();
        }

        /// <summary>
        /// Creates and remembers the main output. With error output support, errors and truncations
        /// fail the component by default; without it they are marked not used. An async transform
        /// output gets its own buffer, and a sync transform output is bound to _input when one
        /// already exists.
        /// </summary>
        protected void CreateDefaultOutputs(bool useExternalmetaData)
        {
            if (ComponentType == ComponentType.Destination)
                return;

            _output = this.ComponentMetaData.OutputCollection.New();
            _output.Name = ClassName + "Out";
            _output.ErrorOrTruncationOperation = "Reading from source";

            if (SupportErrorOutput)
            {
                _output.ErrorRowDisposition = DTSRowDisposition.RD_FailComponent;
                _output.TruncationRowDisposition = DTSRowDisposition.RD_FailComponent;
            }
            else
            {
                _output.ErrorRowDisposition = DTSRowDisposition.RD_NotUsed;
                _output.TruncationRowDisposition = DTSRowDisposition.RD_NotUsed;
            }

            _output.ExternalMetadataColumnCollection.IsUsed = useExternalmetaData;

            if (ComponentType == ComponentType.Transform)
            {
                if (IsAsyncTransform)
                {
                    _output.SynchronousInputID = 0;
                    _output.ExclusionGroup = 0;
                }
                else if (_input != null)
                    _output.SynchronousInputID = _input.ID;
            }
        }

        protected IDTSInput100 CreateDefaultInput(bool useExternalmetaData)
        {
            if (ComponentType == ComponentType.Source)
                return null;

            _input = SsisHelper.CreateInput(this.ComponentMetaData, ComponentType);
            _input.Name = ClassName + "Input";

            if (SupportErrorOutput)
            {
                _input.ErrorRowDisposition = DTSRowDisposition.RD_FailComponent;
                _input.TruncationRowDisposition = DTSRowDisposition.RD_FailComponent;
            }
            else
            {
                _input.ErrorRowDisposition = DTSRowDisposition.RD_NotUsed;
                _input.TruncationRowDisposition = DTSRowDisposition.RD_NotUsed;
            }

            _input.ExternalMetadataColumnCollection.IsUsed = useExternalmetaData;

            return _input;
        }

        /// <summary>
        /// Asks the base class for the error output position. When there is none, it fires the SSIS
        /// error with the first input's ID and reports the metadata as corrupt. If firing throws, a
        /// message is fired and the exception is rethrown.
        /// </summary>
        protected DTSValidationStatus ValidateErrorOutput()
        {
            if (!SupportErrorOutput)
                return DTSValidationStatus.VS_ISVALID;

            int errorOutputID = -1;
            int errorOutputIndex = -1;
            var ret = base.GetErrorOutputInfo(ref errorOutputID, ref errorOutputIndex);
            if (!ret)
            {
                bool pbCancel;
                try
                {
                    base.ErrorSupport.FireErrorWithArgs(-939524088, out pbCancel, MyComponentMetaData.InputCollection[0].ID);
                }
                catch (Exception e)
                {
                    FireError("Source Deserializer revalidation failed: " + e.Message);
                    throw;
                }

                return DTSValidationStatus.VS_ISCORRUPT;
            }
            return DTSValidationStatus.VS_ISVALID;
        }

        /// <summary>
        /// Fills the extra error columns of the current error row. The column name falls back to
        /// the BufferException's column. COM errors become descriptive text prefixed with [COM
        /// Error] and cut to 3900 characters; other exceptions use Message. Values that do not fit
        /// are cut to ErrColNameLen for the name, to ErrColMsgLen (text or ntext) or the column's
        /// MaxLength for the message, and to 1024 if that also fails. Raw data is written whenever
        /// its column was resolved, even when it is null.
        /// </summary>
        protected void SetExtraErrorInfo(Exception ex, string errColName, PipelineBuffer errorBuffer, string errData = null)
        {
            if (string.IsNullOrEmpty(errColName))
            {
                if (ex is BufferException)
                {
                    BufferException bex = (BufferException)ex;
                    if (bex.Column != null)
                    {
                        errColName = bex.Column.Name;
                    }
                }
            }
            if (errColName != null && ErrColNameColumnIndex >= 0)
            {
                try
                {
                    errorBuffer[ErrColNameColumnIndex] = errColName;
                }
                catch (Microsoft.SqlServer.Dts.Pipeline.DoesNotFitBufferException)
                {
                    errorBuffer[ErrColNameColumnIndex] = errColName.Substring(0, ErrColNameLen);
                }
            }

            if (ex != null && ErrMessageColumnIndex >= 0)
            {
                try
                {
                    COMException cEx = ex as COMException;

                    if (cEx != null)
                    {
                        try
                        {
                            errorBuffer[ErrMessageColumnIndex] =
                                "[COM Error]" +
                                CommonUtil.Left(SsisHelper.GetErrorForDataFlowComponent(cEx, MyComponentMetaData).ToString(),
                                    3900);
                        }
                        catch
                        {
                            errorBuffer[ErrMessageColumnIndex] = "[Friendly COM Error could not be parsed]: " + ex.Message;
                        }
                    }
                    else
                    {
                        errorBuffer[ErrMessageColumnIndex] = ex.Message;
                    }
                }
                catch (DoesNotFitBufferException)
                {
                    try
                    {
                        BufferColumn col = errorBuffer.GetColumnInfo(ErrMessageColumnIndex);
                        int maxLen = col.MaxLength;
                        var dataType = col.DataType;
                        //BLOB_DATA (text, ntext, image)

                        if (dataType == DataType.DT_NTEXT || dataType == DataType.DT_TEXT)
                            errorBuffer[ErrMessageColumnIndex] = ex.Message.Substring(0, ErrColMsgLen);
                        else
                            errorBuffer[ErrMessageColumnIndex] = ex.Message.Substring(0, maxLen);
                    }
                    catch (System.Exception)
                    {
                        errorBuffer[ErrMessageColumnIndex] = ex.Message.Substring(0, 1024);
                    }
                }
            }

            if (ErrRawDataColumnIndex >= 0)
            {
                errorBuffer[ErrRawDataColumnIndex] = errData;
            }
        }

        /// <summary>
        /// Warns, and never fails, when a string input column is longer than the external column it
        /// maps to. Types whose length is ignored, on either side, are skipped. Loads input columns
        /// first for destinations. The result is always valid.
        /// </summary>
        protected DTSValidationStatus ValidateForDestinationColumnTruncate()
        {
            DTSValidationStatus result = DTSValidationStatus.VS_ISVALID;

            if (ComponentType == ComponentType.Source)
                return DTSValidationStatus.VS_ISVALID;

            List<IColumnInfo> inputColInfos = GetInputColInfos(true);

            if (inputColInfos != null)
            {
                foreach (IColumnInfo priColInfo in inputColInfos)
                {
                    IColumnInfo colInfo = priColInfo;

                    if (SsisCommonUtil.IsStringDataType(colInfo.DataTypeBase))
                    {
                        if (!SsisCommonUtil.DataTypeLengthIgnored(colInfo.DataTypeBase))
                        {
                            IColumnInfo extCol = colInfo.ExternalColumn;
                            if (extCol != null && !SsisCommonUtil.DataTypeLengthIgnored(extCol.DataTypeBase))
                            {
                                if (colInfo.Length > extCol.Length)
                                {
                                    FireWarning(string.Format("Input column '{0}' maps to Column '{1}' which length is shorter ({2} > {3}). Consider increasing column length if you are getting Buffer does not fit error."
                                        , colInfo.Name
                                        , colInfo.Length
                                        , colInfo.ExternalColumnName
                                        , colInfo.ExternalColumn.Length
                                        ));
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A source must have no inputs and exactly two outputs, or it is reported corrupt. With
        /// error output support, dispositions must also be enabled on the metadata.
        /// </summary>
        protected DTSValidationStatus ValidateForSource()
        {
            DTSValidationStatus dtsValidationStatus = DTSValidationStatus.VS_ISVALID;


            if (ComponentType != ComponentType.Source)
                return DTSValidationStatus.VS_ISVALID;

            if (MyComponentMetaData.InputCollection.Count != 0 || MyComponentMetaData.OutputCollection.Count != 2)
            {
                dtsValidationStatus = DTSValidationStatus.VS_ISCORRUPT;
                return dtsValidationStatus;
            }
            if (SupportErrorOutput)
            {
                if (!MyComponentMetaData.UsesDispositions)
                {
                    bool pbCancel;
                    ErrorSupport.FireError(-1073450961, out pbCancel);
                    dtsValidationStatus = DTSValidationStatus.VS_ISCORRUPT;
                    return dtsValidationStatus;
                }
            }

            return dtsValidationStatus;
        }


        /// <summary>
        /// Runs checks in order and stops at the first status that is not valid: stale input
        /// columns, base validation (where only a corrupt result stops), error output, source or
        /// destination shape, and optionally that the first input column is used. It then warns
        /// when a source or transform output is not attached, and a failure to get that output is
        /// ignored.
        /// </summary>
        protected DTSValidationStatus ValidateCommonThings(bool validateInputColumn = false)
        {
            if (!MyComponentMetaData.AreInputColumnsValid)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;

            DTSValidationStatus result = base.Validate();

            if (result == DTSValidationStatus.VS_ISCORRUPT)
                return result;

            result = ValidateErrorOutput();
            if (result != DTSValidationStatus.VS_ISVALID)
                return result;

            if (ComponentType == ComponentType.Source)
            {
                result = ValidateForSource();
            }

            if (ComponentType == ComponentType.Destination)
            {
                result = ValidateForDestination();
            }


            if (result != DTSValidationStatus.VS_ISVALID)
                return result;


            if (validateInputColumn)
            {
                IDTSInput100 input = GetInput();
                if (input == null || input.InputColumnCollection.Count <= 0 || input.InputColumnCollection[0].UsageType == DTSUsageType.UT_IGNORED)
                {
                    FireError("Please connect input columns that you want to process.");
                    return DTSValidationStatus.VS_ISBROKEN;
                }
            }

            if (IsSource || IsTransform)
            {
                //Make sure output is attached / used
                try
                {
                    IDTSOutput100 op = GetOutput();
                    if (!op.IsAttached)
                        FireWarning("Output is not connected.");
                }
                catch (Exception)
                {

                }
            }

            return DTSValidationStatus.VS_ISVALID;

        }

        /// <summary>
        /// True when the helper reports no problems; each problem is fired as an error through the
        /// owning component's variable dispenser.
        /// </summary>
        protected bool ValidatePlaceHolders(string txt, string propName = "", bool failOnError = false)
        {
            return SsisHelper.ValidatePlaceHolders(txt, null, null, VariableDispenserInstance, FireError, failOnError, propName).Count == 0;
        }

        protected bool ValidateColumnPlaceHolders(string txt, string propName = "")
        {
            return SsisHelper.ValidateColumnPlaceholders(ComponentMetaData, txt, propName, FireError);
        }

        protected bool ValidateIfValueIsEmpty(string value, string propname, string customMsg = "")
        {
            if (string.IsNullOrEmpty(value))
            {
                if (!string.IsNullOrEmpty(customMsg))
                    FireError(customMsg);
                else
                    FireError(string.Format("The [{0}] is expected to have a value.", propname));

                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty name is valid unless required. A non-empty name is test-read, and any read
        /// failure is reported with the property name and returns false.
        /// </summary>
        protected bool ValidateVariableIfNotEmpty(string varname, string propname, bool required = false)
        {
            if (string.IsNullOrEmpty(varname))
            {
                if (required)
                {
                    FireError(string.Format("The [{0}] is expected to have a value.", propname));
                    return false;
                }

                return true;
            }

            try
            {
                ReadVariable(varname);
                return true;
            }
            catch (Exception e)
            {
                FireError(string.Format("Variable {0} could not be read. Assigned for [{1}] Details: {2}", varname, propname, e.Message));
                return false;
            }
        }

        /// <summary>
        /// Checks only the first output in the collection.
        /// </summary>
        protected DTSValidationStatus ValidateForTransformNeedsOutput()
        {
            if (!MyComponentMetaData.OutputCollection[0].IsAttached)
            {
                FireError(string.Format("This Component Requires output but no output was found attached to this transform."));
                return DTSValidationStatus.VS_ISBROKEN;
            }

            return DTSValidationStatus.VS_ISVALID;
        }

        /// <summary>
        /// An empty name means nothing is required. When the column is unmapped, msg is put in
        /// front of the standard text, and dontFireErr suppresses firing while still returning
        /// VS_ISBROKEN.
        /// </summary>
        protected DTSValidationStatus ValidateRequiredColumnMapped(string extColName, string msg = "", bool dontFireErr = false)
        {
            if (string.IsNullOrEmpty(extColName))
                return DTSValidationStatus.VS_ISVALID;

            if (!SsisHelper.IsExternalColumnMapped(GetInput(), extColName))
            {
                string errMsg = string.Format("Input coulmn '{0}' is required but it's not mapped. Please map Input and External columns.", extColName);
                if (string.IsNullOrEmpty(msg))
                {
                    if (!dontFireErr)
                        FireError(errMsg);
                }
                else
                {
                    if (!dontFireErr)
                        FireError(msg + errMsg);
                }

                return DTSValidationStatus.VS_ISBROKEN;
            }

            return DTSValidationStatus.VS_ISVALID;
        }

        /// <summary>
        /// Classes not implementing ISupportMultiInputs must have exactly one input. With external
        /// metadata in use, a live connection and metadata validation on ask for new metadata when
        /// no external columns exist yet. An input without columns is broken when external metadata
        /// is used or a connection is present.
        /// </summary>
        protected DTSValidationStatus ValidateForDestination()
        {
            DTSValidationStatus dtsValidationStatus = DTSValidationStatus.VS_ISVALID;

            if (ComponentType != ComponentType.Destination)
                return DTSValidationStatus.VS_ISVALID;

            if (!(this is ISupportMultiInputs))
            {
                if (MyComponentMetaData.InputCollection.Count != 1)
                {
                    bool pbCancel;
                    base.ErrorSupport.FireErrorWithArgs(-1071636454, out pbCancel, 1);
                    dtsValidationStatus = DTSValidationStatus.VS_ISCORRUPT;
                    return dtsValidationStatus;
                }
            }
            IDTSInput100 input = MyComponentMetaData.InputCollection[0];
            bool isExternalMetadataColumnCollectionUsed = input.ExternalMetadataColumnCollection.IsUsed;
            if (isExternalMetadataColumnCollectionUsed)
            {
                if (m_connection != null)
                    if (MyComponentMetaData.ValidateExternalMetadata)
                        if (input.ExternalMetadataColumnCollection.Count == 0)
                        {
                            return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                        }

            }


            // Parsed as (external metadata used and no input columns) or (connection present and
            // no input columns), because && binds tighter than ||.
            if (isExternalMetadataColumnCollectionUsed && input.InputColumnCollection.Count == 0 ||
                m_connection != null && input.InputColumnCollection.Count == 0)
            {
                bool pbCancel;

                if (isExternalMetadataColumnCollectionUsed)
                    base.ErrorSupport.FireErrorWithArgs(-1073548540, out pbCancel, string.Format("Input {0} is not connected to external column in meta.", input.Name));
                else
                    base.ErrorSupport.FireErrorWithArgs(-1073548540, out pbCancel, string.Format("Input {0} is not connected.  please check whether there are error output columns.", input.Name));

                dtsValidationStatus = DTSValidationStatus.VS_ISBROKEN;
                return dtsValidationStatus;
            }

            return dtsValidationStatus;
        }

        /// <summary>
        /// Reruns the creator kept by ProvideComponentPropertiesInternal, or
        /// CreateDefaultProperties when none was kept.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            if (m_PerformUpgradeFunc != null)
                PerformUpgrade(pipelineVersion, m_PerformUpgradeFunc);
            else
                PerformUpgrade(pipelineVersion, CreateDefaultProperties);
        }

        /// <summary>
        /// Property creation runs only when the stored version is below the attribute's
        /// CurrentVersion, and the stored version is then set to current either way. Example:
        /// stored 3 and current 5 create properties, set the version to 5 and leave _prevVersion at
        /// 3.
        /// </summary>
        protected virtual void PerformUpgrade(int pipelineVersion, Action funCreateCustomProps)
        {
            int thisVersion = GetCurrentVersion();
            _prevVersion = ComponentMetaData.Version;

            if (ComponentMetaData.Version < thisVersion)
            {
                if (funCreateCustomProps != null)
                    funCreateCustomProps();
            }

            ComponentMetaData.Version = thisVersion;

        }

        protected CManagedComponentWrapper GetManagedInstance()
        {
            return MyComponentMetaData.Instantiate();
        }

        /// <summary>
        /// Reads CurrentVersion from the DtsPipelineComponent attribute on the runtime type; this
        /// throws if the attribute is missing.
        /// </summary>
        protected int GetCurrentVersion()
        {
            return ((DtsPipelineComponentAttribute)Attribute.GetCustomAttribute(base.GetType(), typeof(DtsPipelineComponentAttribute), false)).CurrentVersion;
        }

        protected void SetCurrentVersion()
        {
            DtsPipelineComponentAttribute attr = (DtsPipelineComponentAttribute)Attribute.GetCustomAttribute(base.GetType(), typeof(DtsPipelineComponentAttribute), false);
            MyComponentMetaData.Version = attr.CurrentVersion;
        }

        protected IDTSOutput100 GetOutput()
        {
            return SsisHelper.GetOutput(MyComponentMetaData);
        }

        protected List<IDTSOutput100> GetOutputs(bool includeErrOut = true)
        {
            return SsisHelper.GetOutputs(MyComponentMetaData, includeErrOut);
        }

        protected IDTSInput100 GetInput()
        {
            return SsisHelper.GetInput(MyComponentMetaData);
        }

        protected IDTSOutput100 GetErrorOutput()
        {
            return SsisHelper.GetErrorOutput(MyComponentMetaData);
        }


        /// <summary>
        /// Each Has* flag tests whether the concrete class implements the matching interface.
        /// </summary>
        protected bool HasRowByRowOnBatchFail
        {
            get { return this as ISupportRowByRowOnBatchFail != null; }
        }

        protected bool HasOptionalOutputs
        {
            get { return this as ISupportOptionalOutputs != null; }
        }

        protected bool HasMetaScanOptions
        {
            get { return this as ISupportMetaScanOptions != null; }
        }

        bool _logPropsLoaded = false;

        /// <summary>
        /// Loads logging settings once per instance, so later property changes are not read again.
        /// </summary>
        protected void LoadLoggingProperties()
        {
            if (_logPropsLoaded)
                return;

            // A missing LoggingMode reads as 0 before the enum cast.
            this.LoggingMode = (LoggingMode)GetProperty("LoggingMode", 0);
            PrefixTimestamp = GetProperty("PrefixTimestamp", false);
            LogLevel = SsisHelper.ToLogDetailLevel(this.LoggingMode);

            _logPropsLoaded = true;
        }


        /// <summary>
        /// Loads logging, then scan options and the optional-output flag for classes that support
        /// them. Scan defaults here are Auto, 1000 and false.
        /// </summary>
        protected void LoadCommonProperties()
        {
            LoadLoggingProperties();

            if (HasMetaScanOptions)
            {
                ScanOptions = new MetaDataScanOptions();
                ScanOptions.ScanMode = GetProperty("MetaScanMode", MetaDataScanMode.Auto);
                ScanOptions.CustomLength = GetProperty("CustomLength", 1000);
                ScanOptions.TreatStringAsAscii = GetProperty("TreatStringAsASCII", false);
            }

            if (HasOptionalOutputs)
                ((ISupportOptionalOutputs)this).LoadOptionalOutputsProps();

        }


        /// <summary>
        /// Run-time setup for an input: caches the input, its ID and its buffer, resolves error
        /// column positions, stores the buffer, keeps the row list across calls, and recomputes
        /// error options. Input must be set before CacheErrPosition, because a synchronous error
        /// output resolves its indexes against Input.Buffer.
        /// </summary>
        protected void PreCacheForPrimeInput(int inputID, PipelineBuffer buffer)
        {
            Input = this.ComponentMetaData.InputCollection.FindObjectByID(inputID);
            InputID = inputID;
            OutBufferID = Input.Buffer;

            CacheErrPosition(1);

            Buffer = buffer;


            if (_rows == null)
                _rows = new List<Record>();



            CalculateErrorHandlingOptions();
        }


        /// <summary>
        /// Run-time setup for outputs: stores the arrays, finds the main output, resolves the error
        /// output when more than one output is given, and picks the matching buffers by ID. Output
        /// column buffer indexes and types are cached only when the output is synchronous or
        /// attached.
        /// </summary>
        protected internal void PreCacheForPrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers, IDTSComponentMetaData100 componentMetaData)
        {
            _outputIDs = outputIDs;
            _buffers = buffers;

            Output = GetOutput();
            OutputID = Output.ID;
            OutBufferID = this.Output.Buffer;

            _outputColIdxMap = new int[Output.OutputColumnCollection.Count];
            _outputColTypes = new DataType[Output.OutputColumnCollection.Count];

            // This must run before the loop so that ErrorOutputID is known when BufferErr is
            // picked; with one output, BufferErr stays as it was.
            if (outputs > 1)
                CacheErrPosition(outputs);

            for (int i = 0; i < outputs; i++)
            {
                if (Output.ID == outputIDs[i])
                {
                    Buffer = buffers[i];
                }

                if (ErrorOutputID == outputIDs[i])
                {
                    BufferErr = buffers[i];
                }

            }

            if (Output.SynchronousInputID > 0 || Output.IsAttached)
                for (int i = 0; i < Output.OutputColumnCollection.Count; i++)
                {
                    IDTSOutputColumn100 c = Output.OutputColumnCollection[i];
                    _outputColIdxMap[i] = MyBufferManager.FindColumnByLineageID(Output.Buffer, c.LineageID);
                    _outputColTypes[i] = c.DataType;
                }


            CalculateOutputErrorHandlingOptions();


        }
        /// <summary>
        /// Recomputes the options from the input on each call, so the answer follows the current
        /// dispositions; without any input it is false.
        /// </summary>
        protected bool IsErrorOutputUsed()
        {
            CalculateErrorHandlingOptions();
            return _errorHandlingOptions.EnableErrorHandling;
        }

        /// <summary>
        /// Finds the error output and whether any disposition redirects rows: the output's for
        /// sources, the input's for destinations, either for transforms. Only then are the error
        /// column lineage IDs and buffer indexes resolved, against the input buffer for a
        /// synchronous error output and its own buffer otherwise. A failed raw-data lookup is
        /// ignored; COM failures are rethrown with the metadata's error text.
        /// </summary>
        private void CacheErrPosition(int bufferIndex = 1)
        {
            int errorOutputIndex = -1;

            if (!SupportErrorOutput)
                return;

            MyPipelineComponent.GetErrorOutputInfo(ref ErrorOutputID, ref errorOutputIndex);

            OutputErr = MyComponentMetaData.OutputCollection[errorOutputIndex];
            if (OutputErr == null)
                return;


            if (IsSource)
            {
                var op = GetOutput();
                _errOutputUsed = op.ErrorRowDisposition == DTSRowDisposition.RD_RedirectRow || op.TruncationRowDisposition == DTSRowDisposition.RD_RedirectRow;
            }

            else if (IsDestination)
            {
                var ip = GetInput();
                _errOutputUsed = ip.ErrorRowDisposition == DTSRowDisposition.RD_RedirectRow || ip.TruncationRowDisposition == DTSRowDisposition.RD_RedirectRow;
            }

            else
            {
                var ip = GetInput();
                bool ipUsed = ip.ErrorRowDisposition == DTSRowDisposition.RD_RedirectRow || ip.TruncationRowDisposition == DTSRowDisposition.RD_RedirectRow;

                var op = GetOutput();
                bool opUsed = op.ErrorRowDisposition == DTSRowDisposition.RD_RedirectRow || op.TruncationRowDisposition == DTSRowDisposition.RD_RedirectRow;

                _errOutputUsed = ipUsed || opUsed;
            }

            if (!_errOutputUsed)
                return;

            if (ErrorOutputID <= 0)
            {
                if (OutputErr != null)
                    ErrorOutputID = OutputErr.ID;
            }

            try
            {
                ErrColNameColumnLineageId = OutputErr.OutputColumnCollection["ErrorColumnName"].LineageID;
                ErrMessageColumnLineageId = OutputErr.OutputColumnCollection["ErrorMessage"].LineageID;

                bool hasRawData = HasErrorDocument;

                if (hasRawData)
                {
                    try
                    {
                        ErrRawDataColumnLineageId = OutputErr.OutputColumnCollection["ErrorRawData"].LineageID;
                    }
                    catch (Exception)
                    {
                    }

                }

                if (MyBufferManager != null)
                    if (OutputErr.IsAttached)
                    {
                        if (OutputErr.SynchronousInputID > 0)
                        {
                            if (ErrColNameColumnLineageId > 0)
                                ErrColNameColumnIndex = MyBufferManager.FindColumnByLineageID(Input.Buffer, ErrColNameColumnLineageId);
                            if (ErrMessageColumnLineageId > 0)
                                ErrMessageColumnIndex = MyBufferManager.FindColumnByLineageID(Input.Buffer, ErrMessageColumnLineageId);
                            if (hasRawData && ErrRawDataColumnLineageId > 0)
                                ErrRawDataColumnIndex = MyBufferManager.FindColumnByLineageID(Input.Buffer, ErrRawDataColumnLineageId);
                        }
                        else
                        {
                            if (ErrColNameColumnLineageId > 0)
                                ErrColNameColumnIndex = MyBufferManager.FindColumnByLineageID(OutputErr.Buffer, ErrColNameColumnLineageId);
                            if (ErrMessageColumnLineageId > 0)
                                ErrMessageColumnIndex = MyBufferManager.FindColumnByLineageID(OutputErr.Buffer, ErrMessageColumnLineageId);
                            if (hasRawData && ErrRawDataColumnLineageId > 0)
                                ErrRawDataColumnIndex = MyBufferManager.FindColumnByLineageID(OutputErr.Buffer, ErrRawDataColumnLineageId);
                        }
                    }
            }
            catch (COMException cex)
            {
                throw new Exception(MyComponentMetaData.GetErrorDescription(cex.ErrorCode));
            }

        }


        protected bool IsSource => ComponentType == ComponentType.Source;

        protected bool IsDestination => ComponentType == ComponentType.Destination;

        protected bool IsTransform => ComponentType == ComponentType.Transform;


        /// <summary>
        /// Central error dispatcher. It counts the error and returns false without error output
        /// support. It derives the error code and text: COM errors get the SSIS description, and a
        /// WebException with a response gives its HTTP status code. Fit errors follow the
        /// truncation disposition; all others follow the error disposition. Redirect sends the row
        /// on, now or delayed; Fail throws; Ignore returns true. false tells the caller to raise a
        /// generic error.
        /// </summary>
        protected bool HandleRowDisposition(ref int errorBufferRowCnt, Exception ex, PipelineBuffer buffer,
            DTSRowDisposition errRowDispositionOption, DTSRowDisposition truncateRowDispositionOption,
            int errorOutputID, int outputID, ref bool errorIgnoredButNotRedirected,
            bool directRowToDefaultOutOnIgnore, object bufferValueTryingToSet,
            bool syncErrorOut,
            int currentColLineageId = -1,
            string currentColName = "",
            SsisErrorInfo errInfo = null, string errData = null, bool copyBuffToErrOut = true)
        {
            _errors += 1;

            if (!SupportErrorOutput)
                return false;

            int errCode = -1;
            string errorDesc = "";

            COMException cEx = ex as COMException;
            if (cEx != null)
            {
                errCode = cEx.ErrorCode;
                try
                {
                    ex = SsisHelper.GetErrorForDataFlowComponent(cEx, MyComponentMetaData);
                    errorDesc = ex.ToString();
                }
                catch
                {
                    errorDesc = ex.Message;
                }
            }
            else
            {
                errorDesc = ex.Message;

                WebException webex = ex as WebException;

                if (webex != null)
                {
                    if (webex.Response != null)
                    {
                        errCode = (int)WebUtil.GetResponseStatusCode(webex.Response);
                    }

                }
            }

            // A fit error counts as truncation whether it is thrown directly or wrapped in a
            // BufferException or PipelineException.
            if (ex is Microsoft.SqlServer.Dts.Pipeline.DoesNotFitBufferException ||
                ((ex is TelriTor.Common.BufferException) &&
                ex.InnerException is Microsoft.SqlServer.Dts.Pipeline.DoesNotFitBufferException) ||
                ((ex is PipelineException) && ex.InnerException is Microsoft.SqlServer.Dts.Pipeline.DoesNotFitBufferException)
                )
            {
                errCode = -1071628257;
                switch (truncateRowDispositionOption)
                {
                    case DTSRowDisposition.RD_RedirectRow:
                        return HandleErrAfterDelayCheck(ref errorBufferRowCnt, ex, buffer, errorOutputID, syncErrorOut, currentColLineageId, currentColName,
                                errInfo, errCode, errData, copyBuffToErrOut);

                    case DTSRowDisposition.RD_FailComponent:

                        ThrowException(new Exception(errorDesc)); //Failout task
                        break;

                    case DTSRowDisposition.RD_IgnoreFailure:
                        {
                            if (directRowToDefaultOutOnIgnore && outputID > 0)
                                buffer.DirectRow(outputID);//Send row to good output anyway with null for failed cell
                        }
                        return true;
                }

                return false;
            }


            switch (errRowDispositionOption)
            {
                case DTSRowDisposition.RD_RedirectRow:

                    return HandleErrAfterDelayCheck(ref errorBufferRowCnt, ex, buffer, errorOutputID, syncErrorOut, currentColLineageId, currentColName,
                           errInfo, errCode, errData, copyBuffToErrOut);
                case DTSRowDisposition.RD_FailComponent:
                    ThrowException(new Exception(errorDesc)); //Failout task
                    break;
                case DTSRowDisposition.RD_IgnoreFailure:
                    {
                        if (directRowToDefaultOutOnIgnore)
                            buffer.DirectRow(outputID);//Send row to good output anyway with null for failed cell
                    }
                    return true;
            }

            return false;
        }

        /// <summary>
        /// When a delayed redirect is requested, it stores every detail needed to redirect later in
        /// errInfo, raises the count and returns without touching any buffer;
        /// RedirectDelayedErrorRow replays it. Otherwise it redirects now through the synchronous
        /// or asynchronous path.
        /// </summary>
        private bool HandleErrAfterDelayCheck(ref int errorBufferRowCnt, Exception ex, PipelineBuffer buffer, int errorOutputID, bool syncErrorOut, int currentColLineageId, string currentColName, SsisErrorInfo errInfo, int errCode, string errData, bool copyBuffToErrOut)
        {
            if (errInfo != null)
            {
                if (errInfo.DelayRedirect)
                {
                    errInfo.Exception = ex;
                    errInfo.ErrorCode = errCode;
                    errInfo.ColumnName = currentColName;
                    errInfo.ErrorRawData = errData;
                    errInfo.ColumnLineageId = currentColLineageId;
                    errInfo.SyncErrorOut = syncErrorOut;
                    errInfo.Buffer = buffer;
                    errInfo.ErrorOutputID = errorOutputID;

                    errorBufferRowCnt++;
                    return true;
                }
            }

            //OK We should redirect to error output immediatly
            if (syncErrorOut)
                HandleErrOut(buffer, errorOutputID, ex, currentColName, errData);
            else
                HandleErrOut(ref errorBufferRowCnt, ex, errCode, currentColName, currentColLineageId, errData, copyBuffToErrOut);

            return true;
        }


        /// <summary>
        /// Replays a stored error with a count of 0, so the asynchronous path adds a new error
        /// buffer row.
        /// </summary>
        protected void RedirectDelayedErrorRow(SsisErrorInfo errinfo, bool copyBuffToErrOut = true)
        {
            int cnt = 0;

            if (errinfo.SyncErrorOut)
                HandleErrOut(errinfo.Buffer, errinfo.ErrorOutputID, errinfo.Exception, errinfo.ColumnName, errinfo.ErrorRawData);
            else
                HandleErrOut(ref cnt, errinfo.Exception, errinfo.ErrorCode, errinfo.ColumnName, errinfo.ColumnLineageId, errinfo.ErrorRawData, copyBuffToErrOut);
        }



        /// <summary>
        /// Synchronous path: fills the extra error columns in the same buffer row and moves that
        /// row to the error output.
        /// </summary>
        void HandleErrOut(PipelineBuffer errorBuffer, int errorOutputID, Exception ex, string errColName, string errData)
        {

            SetExtraErrorInfo(ex, errColName, errorBuffer, errData);
            errorBuffer.DirectErrorRow(errorOutputID, -1, -1); //DirectErrorRow copies buffer to ErrRow already so no need to call DirectAssociatedErrorRow
        }

        /// <summary>
        /// Error for one output column: looks up the column to pass its lineage ID and name. If the
        /// dispatcher returns false or throws, including the Fail Component exception, a detailed
        /// generic error is thrown instead. A null column skips all handling.
        /// </summary>
        protected int HandleErrorForOutput(ColumnInfoBase ci, int errorBufferRowCnt, Exception ex, object value, ref bool errorIgnoredButNotRedirected)
        {
            return HandleErrorForOutput(ci, errorBufferRowCnt, ex, value, ref errorIgnoredButNotRedirected, null);
        }

        protected int HandleErrorForOutput(ColumnInfoBase ci, int errorBufferRowCnt, Exception ex, object value, ref bool errorIgnoredButNotRedirected, SsisErrorInfo errInfo)
        {
            if (ci != null)
            {
                IDTSOutputColumn100 errorCol = _outDtsColLookupByName[ci.Name];

                try
                {
                    //Just suppress error and set right to good output
                    if (!HandleRowDisposition(ref errorBufferRowCnt, ex, Buffer, Output.ErrorRowDisposition, Output.TruncationRowDisposition,
                            ErrorOutputID, OutputID, ref errorIgnoredButNotRedirected, false, value, false, errorCol.LineageID, errorCol.Name, errInfo))
                        HandleGenericError(ex, ci, value, _rowIdx);
                }
                catch
                {
                    HandleGenericError(ex, ci, value, _rowIdx);
                }
            }

            return errorBufferRowCnt;
        }
        /// <summary>
        /// Row-level output error without a column, with the same fallback to a generic error.
        /// </summary>
        protected int HandleErrorForOutput(ref int errorBufferRowCnt, Exception ex, ref bool errorIgnoredButNotRedirected, object value = null, string errData = null, bool copyBuffToErrOut = true)
        {
            try
            {
                //Just suppress error and set right to good output
                if (!HandleRowDisposition(ref errorBufferRowCnt, ex, Buffer, Output.ErrorRowDisposition,
                        Output.TruncationRowDisposition,
                        ErrorOutputID, OutputID, ref errorIgnoredButNotRedirected, false, value, false,
                        -1, "", null, errData, copyBuffToErrOut))
                    HandleGenericError(ex, null, null, _rowIdx);
            }
            catch
            {
                HandleGenericError(ex, null, null, _rowIdx);
            }

            return errorBufferRowCnt;
        }

        /// <summary>
        /// Destination variant: dispositions come from the input. sync true uses DirectErrorRow on
        /// the current buffer row, while false writes rows into BufferErr.
        /// </summary>
        protected int HandleDestError(int errorBufferRowCnt, Exception ex, ref bool errorIgnoredButNotRedirected, bool sync = true)
        {
            try
            {
                //Just suppress error and set right to good output
                if (!HandleRowDisposition(ref errorBufferRowCnt, ex, Buffer, Input.ErrorRowDisposition,
                        Input.TruncationRowDisposition,
                        ErrorOutputID, OutputID, ref errorIgnoredButNotRedirected, false, null, sync, -1, ""))
                    HandleGenericError(ex, null, null, _rowIdx);
            }
            catch
            {
                HandleGenericError(ex, null, null, _rowIdx);
            }

            return errorBufferRowCnt;
        }



        /// <summary>
        /// Asynchronous path: writes into BufferErr and adds a row only when the caller's count is
        /// 0 or less, so callers sharing a count fill one row. Values come from the failed record
        /// for async outputs, or column by column from the current buffer row, using null when
        /// there is no current row. The extra error columns and the SSIS error code and column are
        /// set last.
        /// </summary>
        private void HandleErrOut(ref int errorBufferRowCnt, Exception ex, int errorCode, string errColName, int colId, string errData, bool copyBuffToErrOut)
        {
            PipelineBuffer buffer = this.Buffer;
            PipelineBuffer errBuffer = BufferErr;
            // Without an error buffer the call returns without writing anything.
            if (errBuffer == null)
                return;

            if (errorBufferRowCnt <= 0)
            {
                errBuffer.AddRow();
                errorBufferRowCnt++;
            }

            if (copyBuffToErrOut)
            {
                for (int i = 0; i < _outputColIdxMap.Length; i++)
                {
                    if (HasAsyncOutputs)
                    {
                        PipelineException pex = ex as PipelineException;
                        if (pex == null)
                            continue;

                        if (pex.Record == null)
                            continue;

                        SetOutputColumns(pex.Record, pex.BufferIndexLookup, errBuffer, true);
                        break;
                    }

                    object val;
                    try
                    {
                        val = buffer[_outputColIdxMap[i]];
                    }
                    catch (NoCurrentRowException)
                    {
                        val = null;
                    }

                    errBuffer.SetSsisValueEx(_outputColIdxMap[i], val, _outputColTypes[i]);
                }
            }

            SetExtraErrorInfo(ex, errColName, errBuffer, errData);
            errBuffer.SetErrorInfo(ErrorOutputID, errorCode, colId);
        }

        /// <summary>
        /// Throws the given exception; called where a disposition says Fail Component.
        /// </summary>
        protected void ThrowException(Exception ex)
        {
            throw ex;
        }

        /// <summary>
        /// Always throws. It strips common type prefixes and one stack frame from the exception
        /// text, or uses the SSIS description for COM errors. With a column it adds the row number,
        /// name, type, defined length, actual value length, the value limited to 9000 characters,
        /// and a tip for fit errors. Example: a 80-character value for a length-50 DT_WSTR column
        /// reports ColLen=50 and ActualLen=80.
        /// </summary>
        void HandleGenericError(Exception ex, ColumnInfoBase outColInfo = null, object value = null, long rowIndex = -1)
        {
            string colName = "";
            int len = -1;
            string dtype = "";

            if (outColInfo != null)
            {
                colName = outColInfo.Name;
                dtype = outColInfo.DataType.ToString();
                len = outColInfo.Length;
            }

            int actLen = -1;
            if (value != null)
                actLen = value.ToString().Length;

            var errMsg = ex.ToString();
            errMsg = errMsg.Replace("System.Runtime.InteropServices.COMException:", "");
            errMsg = errMsg.Replace("System.Exception:", "");
            errMsg = errMsg.Replace("at TelriTor.XmlSrc.Output.CustomXmlOutputBuffer.SetValue(CustomBufferColumn col, Object value)", "");

            var cEx = ex as COMException;
            if (cEx != null)
            {
                try
                {
                    errMsg = SsisHelper.GetErrorForDataFlowComponent(cEx, MyComponentMetaData).ToString();
                }
                catch (Exception)
                {
                    errMsg = errMsg + " (Note: Could not get Friendly message from COM Error. COM may fail if you are setting value to blob column so its fine)";
                }
            }

            if (outColInfo != null)
            {
                int valLen = 0;
                var valStr = DataHelper.LimitLength(value, out valLen, 9000, true);

                var moreInfo = "";
                if (ex is DoesNotFitBufferException)
                    moreInfo = SsisHelper.DoesNotFitBufferExceptionFixTip;

                throw new Exception(string.Format("{0}, {1}. RowNumber={2}, Column={3}, ColDtType={4}, ColLen={5}, ActualLen={6} , Value=[{7}]{8}",
                                 ex.GetType().Name,
                                 errMsg,
                                 GetErrorRowNumber(),
                                 colName,
                                 dtype,
                                 len,
                                 actLen,
                                 valStr,
                                 moreInfo
                                 ));
            }
            else
            {
                throw new Exception(string.Format("{0}, {1}. RowNumber={2}",
                                                    ex.GetType().Name,
                                                    errMsg,
                                                    GetErrorRowNumber()
                                                    ));
            }
        }



        /// <summary>
        /// These overloads save column definitions to the main output or the given one through the
        /// helper.
        /// </summary>
        protected void PopulateOutputColumns(IEnumerable<IColumnInfo> colInfoList)
        {
            IDTSOutput100 op = GetOutput();
            PopulateOutputColumns(op, colInfoList);
        }

        protected void PopulateOutputColumns(IDTSOutput100 output, IEnumerable<IColumnInfo> colInfoList)
        {
            SsisHelper.SaveOutputColumnsEx(output, colInfoList);
        }

        protected void PopulateOutputColumns(IDTSOutput100 output, IEnumerable<IColumnInfo> colInfoList, IEnumerable<IColumnInfo> extColInfoList)
        {
            SsisHelper.SaveOutputColumnsEx(output, colInfoList, extColInfoList);
        }

        protected object ReadVariable(string varName)
        {
            return SsisHelper.ReadVariableForDataFlow(varName, VariableDispenser);
        }

        protected object ReadVariableAndType(string varName, out TypeCode type)
        {
            return SsisHelper.ReadVariableForDataFlow(varName, VariableDispenser, out type);
        }

        protected void WriteVariable(string varName, object value)
        {
            SsisHelper.WriteVariableForDataFlow(varName, value, VariableDispenser);
        }

        /// <summary>
        /// Makes this component the logger of a ConnectionPropBag connection. It then loads input
        /// columns for destinations and transforms, and output columns for sources, transforms or
        /// any component with SupportOutput set.
        /// </summary>
        protected void LoadInputOutputColumns(bool addId = false, Action<IDTSInputColumn100, IColumnInfo> inputColumnPropLoader = null, Action<IDTSOutputColumn100, IColumnInfo> outputColumnPropLoader = null)
        {
            if (m_connection != null)
            {
                ConnectionPropBag bag = m_connection as ConnectionPropBag;

                if (bag != null)
                {
                    bag.Logger = this;
                }
            }
            if (ComponentType == ComponentType.Destination || ComponentType == ComponentType.Transform)
                LoadInputCols(inputColumnPropLoader, addId);

            if (ComponentType == ComponentType.Source || ComponentType == ComponentType.Transform || SupportOutput)
                LoadOutputCols(outputColumnPropLoader);
        }

        /// <summary>
        /// Appends one entry per used input column, in input column order: the output buffer index
        /// of the output column with the same name, or -1 when there is none. An unattached output
        /// adds nothing. This is the lookup shape SetOutputColumns reads. Example: used inputs A, B
        /// and C with only A and C in the output give [idxA, -1, idxC].
        /// </summary>
        protected void CreateBuffIdxLookupForOutput(IDTSInput100 input, IDTSOutput100 output, List<int> lookupByColId)
        {
            if (!output.IsAttached)
                return;

            Dictionary<string, IDTSOutputColumn100> outName = new Dictionary<string, IDTSOutputColumn100>();
            foreach (IDTSOutputColumn100 op in output.OutputColumnCollection)
                outName.Add(op.Name, op);

            foreach (IDTSInputColumn100 ic in input.InputColumnCollection)
            {
                if (ic.UsageType == DTSUsageType.UT_IGNORED)
                    continue;

                var outCol = DataHelper.GetSafe(outName, ic.Name);
                if (outCol != null)
                {
                    int buffIdx = BufferManager.FindColumnByLineageID(output.Buffer, outCol.LineageID);
                    lookupByColId.Add(buffIdx);
                }
                else
                {
                    lookupByColId.Add(-1);
                }
            }
        }

        /// <summary>
        /// Returns the buffer at the same position as outputid in outputIDs, or null when the ID is
        /// absent.
        /// </summary>
        protected PipelineBuffer FindBuffer(int outputid, int[] outputIDs, PipelineBuffer[] buffers)
        {
            int bufferIndex = Array.FindIndex(outputIDs, 0, (id) => id == outputid);

            if (bufferIndex < 0)
                return null;

            return buffers[bufferIndex];
        }


        /// <summary>
        /// Existing runtime connections are always removed first, and one is added only when
        /// requested.
        /// </summary>
        protected void CreateRuntimeConnections(bool supportRuntimeConnection, string name, string desc)
        {
            ComponentMetaData.RuntimeConnectionCollection.RemoveAll();
            if (supportRuntimeConnection)
                SsisHelper.CreateRuntimeConnection(MyComponentMetaData, name, desc, false);
        }


        /// <summary>
        /// Creates the property with no type converter, shown in the expression list.
        /// </summary>
        protected IDTSCustomProperty100 CreatePropertySafe(string propname, string propdesc, object defVal)
        {
            return CreatePropertySafe(propname, propdesc, defVal, "", true);
        }

        /// <summary>
        /// Returns null without creating the property when ShouldCreatePropertyFun rejects the
        /// name.
        /// </summary>
        protected IDTSCustomProperty100 CreatePropertySafe(string propname, string propdesc, object defVal, string typeConverter, bool showInExprList)
        {
            if (ShouldCreatePropertyFun != null)
            {
                if (!ShouldCreatePropertyFun(propname))
                    return null;
            }


            return SsisHelper.CreatePropertySafe(MyComponentMetaData, propname, propdesc, defVal, typeConverter, showInExprList);


        }



        /// <summary>
        /// Built once from the properties present at that time, so properties added later are not
        /// in it; a duplicate name makes Add throw.
        /// </summary>
        protected Dictionary<string, IDTSCustomProperty100> MetadataPropLookup
        {
            get
            {
                if (MyComponentMetaData == null)
                    return null;

                if (_metadataPropLookup == null)
                {
                    _metadataPropLookup = new Dictionary<string, IDTSCustomProperty100>();

                    foreach (IDTSCustomProperty100 prop in MyComponentMetaData.CustomPropertyCollection)
                    {
                        _metadataPropLookup.Add(prop.Name, prop);
                    }
                }

                return _metadataPropLookup;
            }
        }


        protected IDTSCustomProperty100 GetCustPropFromCollection(string propName)
        {
            return SsisHelper.GetCustPropFromCollection(MyComponentMetaData.CustomPropertyCollection, propName);
        }

        protected bool IsPropExists(string propName)
        {
            return SsisHelper.GetCustPropFromCollection(MyComponentMetaData.CustomPropertyCollection, propName) != null;
        }

        /// <summary>
        /// When the default-value delegate is set and the name is one that is not created, returns
        /// the delegate's value without reading metadata or replacing placeholders. Otherwise reads
        /// through the cached lookup and, if asked, replaces variable placeholders once.
        /// </summary>
        protected string GetProperty(string propName, string defValue, bool replacePlaceHolders = false)
        {
            if (GetPropertyDefaultValueFun != null)
            {
                if (!ShouldCreatePropertyFun(propName))
                    return (string)GetPropertyDefaultValueFun(propName);
            }

            string str = SsisHelper.GetProp(MyComponentMetaData, propName, defValue, MetadataPropLookup);

            if (replacePlaceHolders)
                return ReplaceVariablePlaceholders(str);

            return str;
        }
        protected T GetProperty<T>(string propName, T defValue)
        {

            if (GetPropertyDefaultValueFun != null)
            {
                if (!ShouldCreatePropertyFun(propName))
                    return (T)GetPropertyDefaultValueFun(propName);
            }


            return SsisHelper.GetProp(MyComponentMetaData, propName, defValue, MetadataPropLookup);
        }

        protected int GetProperty(string propName, int defValue)
        {
            if (GetPropertyDefaultValueFun != null)
            {
                if (!ShouldCreatePropertyFun(propName))
                    return (int)GetPropertyDefaultValueFun(propName);
            }

            return SsisHelper.GetProp(MyComponentMetaData, propName, defValue, MetadataPropLookup);
        }

        /// <summary>
        /// Returns the owning component's metadata when InitAlternateMembers set one, and this
        /// component's metadata otherwise.
        /// </summary>
        protected IDTSComponentMetaData100 MyComponentMetaData
        {
            get
            {
                if (_baseComponent != null)
                    return _baseComponent.ComponentMetaData;

                return ComponentMetaData;
            }
        }

        /// <summary>
        /// Used for GetErrorOutputInfo so that the error output position comes from the owning
        /// component.
        /// </summary>
        protected PipelineComponentBase MyPipelineComponent
        {
            get
            {
                if (_baseComponent != null)
                    return _baseComponent;

                return this;
            }
        }

        /// <summary>
        /// Reads directly, without the cached lookup or the default-value delegates.
        /// </summary>
        protected bool GetProperty(string propName, bool defValue)
        {
            return SsisHelper.GetProp(MyComponentMetaData, propName, defValue);
        }

        /// <summary>
        /// Throws a plain exception when the indexed runtime connection is null.
        /// </summary>
        protected ConnectionManager GetConnectionManager(object connectionIndex)
        {
            if (base.ComponentMetaData.RuntimeConnectionCollection[connectionIndex] != null)
            {
                return SsisHelper.GetConnectionManagerFromRuntimeConnection(connectionIndex, base.ComponentMetaData);
            }
            throw new Exception("No Connection Found");
        }

        protected void SetComponentVersion()
        {
            MyComponentMetaData.Version = ((DtsPipelineComponentAttribute)Attribute.GetCustomAttribute(base.GetType(), typeof(DtsPipelineComponentAttribute), false)).CurrentVersion;
        }


        /// <summary>
        /// Messages marked detailed are dropped below the Detailed level. getmsg runs only when the
        /// message will be sent, so costly text is never built for a dropped one.
        /// </summary>
        public void FireInfo(Func<string> getmsg, bool forDetailed)
        {
            if (forDetailed && LogLevel < LogDetailLevel.Detailed)
                return;

            FireInformation(getmsg());
        }

        public void FireInfo(string msg, bool forDetailed)
        {
            FireInfo(() => msg, forDetailed);
        }

        public void FireInfo(string msg)
        {
            FireInformation(msg);
        }

        /// <summary>
        /// Fires the code with an empty message, timestamped when enabled, and echoes it to the
        /// console helper in red.
        /// </summary>
        public void FireError(int errorCode)
        {
            var d = MyComponentMetaData;
            var txt = MyComponentMetaData.Name;
            bool cancel = false;

            string message = string.Empty;

            if (PrefixTimestamp)
                message = LoggerBase.GetMsgWithTimestamp(message, LogLevel);

            d.FireError(errorCode, txt, message, "", 0, out cancel);
            InteractiveConsoleLogUtil.DisplayMessage(string.Format("{0} - {1}", txt, message), ConsoleColor.Red);
        }


        /// <summary>
        /// Fires with code 0 and echoes the message to the console helper in red.
        /// </summary>
        public void FireError(string msg)
        {
            var d = MyComponentMetaData;
            var txt = MyComponentMetaData.Name;
            bool cancel = false;

            if (PrefixTimestamp)
                msg = LoggerBase.GetMsgWithTimestamp(msg, LogLevel);

            d.FireError(0, txt, msg, "", 0, out cancel);

            InteractiveConsoleLogUtil.DisplayMessage(string.Format("{0} - {1}", txt, msg), ConsoleColor.Red);
        }

        /// <summary>
        /// Fires with code 0 and echoes the message in dark yellow.
        /// </summary>
        public void FireWarning(string msg)
        {
            var d = MyComponentMetaData;
            var txt = MyComponentMetaData?.Name;

            if (PrefixTimestamp)
                msg = LoggerBase.GetMsgWithTimestamp(msg, LogLevel);

            d.FireWarning(0, txt, msg, "", 0);

            InteractiveConsoleLogUtil.DisplayMessage(string.Format("{0} - {1}", txt, msg), ConsoleColor.DarkYellow);
        }

        /// <summary>
        /// Unlike errors and warnings, information firing swallows every exception.
        /// </summary>
        protected void FireInformation(string msg)
        {
            try
            {
                var d = MyComponentMetaData;

                string name = MyComponentMetaData.Name;
                bool cancel = false;
                if (PrefixTimestamp)
                    msg = LoggerBase.GetMsgWithTimestamp(msg, LogLevel);

                d.FireInformation(0, name, msg, "", 0, ref cancel);
                InteractiveConsoleLogUtil.DisplayMessage(string.Format("{0} - {1}", name, msg));
            }
            catch (Exception)
            {
                //Under certain conditions it may crash, we dont want to break execution for logging.
            }
        }

        /// <summary>
        /// Logs the elapsed time since _start (or customDate), the row count, the error count when
        /// above zero, and a figure labelled RPS: _rowIdx divided by (_batchCount - 1) when that is
        /// positive, else _rowIdx. Example: 1000 rows over 5 batches gives 250, and over 1 batch
        /// gives 1000. Destination mode adds the action word and, when asked, the insert, update
        /// and delete counts after the line break.
        /// </summary>
        protected virtual void LogSummary(bool dest, bool showInsert = false, bool showUpdate = false, bool showDelete = false, string action = "process", DateTime? customDate = null, string tbl = null)
        {
            DateTime startTime = _start;
            if (customDate != null)
                startTime = (DateTime)customDate;

            long rps = (_batchCount - 1 > 0 ? _rowIdx / (_batchCount - 1) : _rowIdx);

            if (tbl != null)
                tbl = "Table '" + tbl + "': ";

            if (dest)
            {
                string logMsg = tbl + string.Format("RPS: time taken = {0}, {1} rows = {2} {3}, RPS:", (DateTime.Now - startTime), action,
                    _rowIdx,
                    (_errors > 0 ? ", errors = " + _errors.ToString() : "")) + rps.ToString("0.000") + " [Row / sec] \r\n";

                if (showInsert)
                    logMsg += string.Format(", Ins={0}", _inserted);

                if (showUpdate)
                    logMsg += string.Format(", Upd={0}", _updated);

                if (showDelete)
                    logMsg += string.Format(", Del={0}", _deleted);

                FireInformation(logMsg);
            }
            else
            {
                var msg = tbl + string.Format("RPS: time taken = {0}, rows = {1} {2}, RPS:",
                    (DateTime.Now - startTime), _rowIdx,
                    (_errors > 0 ? ", errors = " + _errors.ToString() : "")) + rps.ToString("0.000") + " [Row / sec] \r\n";
                FireInformation(msg);
            }
        }

        /// <summary>
        /// Leaves level filtering to the helper, which gets minimumLogMode and the current
        /// LoggingMode; the message function is passed unevaluated.
        /// </summary>
        protected void LogInfo(Func<string> getmsgFun, LoggingMode minimumLogMode)
        {
            InteractiveConsoleLogUtil.HandleMessageLogging(FireInformation, getmsgFun, minimumLogMode, LoggingMode);
        }

        /// <summary>
        /// Gives the helper a variable reader before the licence check runs.
        /// </summary>
        protected internal void CheckLicenseDts(bool freeTaskOrComp = false,
            List<LicenseType> supportedLic = null,
            LicenseType singleLicTypeToChk = LicenseType.None,
            bool forceValidate = false)
        {
            SsisHelper.SetClusterId(ReadVariable);
            InteractiveConsoleLogUtil.CheckLicenseDts(this, supportedLic, singleLicTypeToChk, freeTaskOrComp, false, forceValidate);
        }

        /// <summary>
        /// The supported licence types given one by one.
        /// </summary>
        protected internal void CheckLicenseDts(bool freeTaskOrComp, LicenseType lc1, LicenseType lc2 = LicenseType.None)
        {
            // Builds a three-item list with None in the third slot and passes it as the supported
            // list.
            CheckLicenseDts(freeTaskOrComp, GetLicenseTypes(lc1, lc2));
        }


        public virtual bool IsRelational => false;

        /// <summary>
        /// Design-time validation. It warns, and never fails, when an attached error output is not
        /// fed by Redirect Row, ignoring any error in that check. It requires a connection unless
        /// the connection is optional. It asks for new metadata when input columns are stale or
        /// when the optional-output setting disagrees with the outputs present. It then runs
        /// ValidateCommonThings and finally the base validation.
        /// </summary>
        public override DTSValidationStatus Validate()
        {
            try
            {
                if (SupportErrorOutput)
                {
                    IDTSOutput100 errOut = GetErrorOutput();
                    bool warn = false;

                    if (errOut != null)
                    {
                        if (errOut.IsAttached)
                        {
                            if (IsDestination)
                            {
                                if (GetInput().ErrorRowDisposition != DTSRowDisposition.RD_RedirectRow)
                                    warn = true;
                            }
                            else if (IsSource)
                            {
                                if (GetOutput().ErrorRowDisposition != DTSRowDisposition.RD_RedirectRow)
                                    warn = true;
                            }

                            if (warn)
                                FireWarning(string.Format("Error output is attached but ErrorRow Disposition is not `Redirect Row` (Current Value is: {0} )", errOut.ErrorRowDisposition));
                        }
                    }
                }
            }
            catch
            {

            }

            if (SupportConnection && !IsConnectionOptional && !IsValidConnectionAssigned())
            {
                FireError("No valid connection has been selected.");
                return DTSValidationStatus.VS_ISBROKEN;
            }


            if (!base.ComponentMetaData.AreInputColumnsValid)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;

            if (HasOptionalOutputs)
            {
                var outputs = GetOutputs(false);

                // This is the value last loaded; Validate does not reload the property first.
                if (DoNotCreateOutputs)
                {
                    if (outputs.Count >= 1)
                    {
                        FireError("You need to remove all outputs except error output since `DoNotCreateOutputs` is checked.");
                        return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                    }
                }
                else
                {
                    if (outputs.Count == 0)
                    {
                        FireError("You need to create some outputs since `DoNotCreateOutputs` is not checked.");
                        return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                    }
                }
            }


            var res = ValidateCommonThings();
            if (res != DTSValidationStatus.VS_ISVALID)
                return res;

            return base.Validate();

        }

        /// <summary>
        /// Inputs cannot be deleted; the SSIS error is fired and then thrown.
        /// </summary>
        public override void DeleteInput(int inputID)
        {
            bool pbCancel;
            base.ErrorSupport.FireError(-1071611888, out pbCancel);
            throw new PipelineComponentHResultException(-1071611888);
        }
        /// <summary>
        /// Outputs can be deleted only by classes with async or optional outputs; for other classes
        /// the SSIS error is fired and then thrown.
        /// </summary>
        public override void DeleteOutput(int outputID)
        {
            if (HasAsyncOutputs || HasOptionalOutputs)
            {
                DeleteOutputByID(outputID);

                return;
            }

            bool pbCancel;
            base.ErrorSupport.FireError(-1071611887, out pbCancel);
            throw new PipelineComponentHResultException(-1071611887);
        }

        /// <summary>
        /// If the base deletion throws NullReferenceException, the deletion is retried through a
        /// newly instantiated design-time wrapper.
        /// </summary>
        protected void DeleteOutputByID(int id)
        {
            //Use This if your component is async or has dynamic metadata, else it causes COMException
            try
            {
                base.DeleteOutput(id);
            }
            catch (NullReferenceException)
            {
                IDTSDesigntimeComponent100 ddt = (IDTSDesigntimeComponent100)GetManagedInstance();
                ddt.DeleteOutput(id);
            }
        }

        /// <summary>
        /// A missing name does nothing, because DeleteOutput(IDTSOutput100) ignores null.
        /// </summary>
        protected void DeleteOutputIfFound(string name)
        {
            IDTSOutput100 output = SsisHelper.GetOutputByName(MyComponentMetaData, name);
            DeleteOutput(output);
        }

        /// <summary>
        /// Refuses attached outputs with an exception; otherwise it deletes by ID through the
        /// override above, which fires an error unless outputs are deletable.
        /// </summary>
        protected void DeleteOutput(IDTSOutput100 output)
        {
            if (output == null)
                return;

            if (output.IsAttached)
                throw new Exception("Output '" + output.Name + "' is attached to another source. Please first detach it and turn on Delete again.");

            DeleteOutput(output.ID);
        }

        /// <summary>
        /// Inserting inputs or outputs is refused; both overrides fire the SSIS error and throw.
        /// </summary>
        public override IDTSInput100 InsertInput(DTSInsertPlacement insertPlacement, int inputID)
        {
            bool pbCancel;
            base.ErrorSupport.FireError(-1071611890, out pbCancel);
            throw new PipelineComponentHResultException(-1071611890);
        }

        public override IDTSOutput100 InsertOutput(DTSInsertPlacement insertPlacement, int outputID)
        {
            bool pbCancel;
            base.ErrorSupport.FireError(-1071611889, out pbCancel);
            throw new PipelineComponentHResultException(-1071611889);
        }
    }
}
