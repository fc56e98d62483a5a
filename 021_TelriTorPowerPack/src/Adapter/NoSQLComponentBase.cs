/*
 * Serves as the shared base for NoSQL data flow components: sources read rows from an
 * INoSQLContext into output buffers, and destinations batch input rows into records and save them
 * through the same context. Design time runs LoadProperties and then builds metadata from the
 * connection, either from sampled JSON when JSON path support is on or from the context's own
 * column scan. At run time, PreExecute loads properties, creates the context and builds one
 * QuerySpecs object. PrimeOutput (sources) and ProcessInput (destinations) then share that object.
 * Validation checks which destination operations the component's marker interfaces allow and which
 * columns are mapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using TelriTor.Json;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// The marker interfaces a subclass implements (ISupportJsonConvert,
    /// ISupportDestinationOperation, ISupportDocLoad and the like) decide which properties are
    /// created, which checks run and which operations are allowed; the base tests them with "is"
    /// casts rather than holding flags.
    /// </summary>
    public class NoSQLComponentBase : TelriTor.PowerPack.Common.PipelineComponentBase, TelriTor.PowerPack.Common.ISupportMetaScanOptions
    {
        private DataAccessMode _accessMode;

        protected DataAccessMode AccessMode
        {
            get { return _accessMode; }
            set { _accessMode = value; }
        }

        private DestinationOperation _destOperation;

        protected DestinationOperation DestOperation
        {
            get { return _destOperation; }
            set { _destOperation = value; }
        }

        private int _batchSize;

        protected int BatchSize
        {
            get { return _batchSize; }
            set { _batchSize = value; }
        }

        private bool _enableJsonPath;

        protected bool EnableJsonPath
        {
            get { return _enableJsonPath; }
            set { _enableJsonPath = value; }
        }

        private TelriTor.Common.Util.JsonColumnOutputMode _outputMode;

        protected TelriTor.Common.Util.JsonColumnOutputMode OutputMode
        {
            get { return _outputMode; }
            set { _outputMode = value; }
        }

        private bool _indent;

        protected bool Indent
        {
            get { return _indent; }
            set { _indent = value; }
        }

        private TelriTor.Common.FloatParseHandling _floatParseHandling;

        protected TelriTor.Common.FloatParseHandling FloatParseHandling
        {
            get { return _floatParseHandling; }
            set { _floatParseHandling = value; }
        }

        private TelriTor.Common.DateParseHandling _dateParseHandling;

        protected TelriTor.Common.DateParseHandling DateParseHandling
        {
            get { return _dateParseHandling; }
            set { _dateParseHandling = value; }
        }

        private string _dateFormatString;

        protected string DateFormatString
        {
            get { return _dateFormatString; }
            set { _dateFormatString = value; }
        }

        /// <summary>
        /// Both are set only when the subclass implements ISupportJsonConvert; otherwise they stay
        /// null and the JSON path branches must not be reached.
        /// </summary>
        private TelriTor.PowerPack.Adapter.JsonSource.JsonSource _jsonSource;
        private ISupportJsonConvert _jsonConvert;

        private TelriTor.Common.NoSql.NoSQLType _noSQLType;

        protected TelriTor.Common.NoSql.NoSQLType NoSQLType
        {
            get { return _noSQLType; }
            private set { _noSQLType = value; }
        }

        /// <summary>
        /// One factory per component instance; it creates the helper, the context and the query
        /// parser type, each keyed by ClassName.
        /// </summary>
        private INoSQLFactory _noSQLFactory = new NoSQLFactory();
        /// <summary>
        /// Replaced on every metadata build and in PreExecute; run-time reads and saves go through
        /// whichever context was created last.
        /// </summary>
        protected INoSQLContext Context;

        /// <summary>
        /// Set during validation: RawDocMapped when the document port's external column is mapped,
        /// OtherMapped when any other input column is.
        /// </summary>
        protected bool RawDocMapped;
        protected bool OtherMapped;

        /// <summary>
        /// Used only when the metadata scan returns no columns, to supply columns the destination
        /// needs anyway.
        /// </summary>
        protected Func<INoSQLContext, string, List<IColumnInfo>> GetRequiredNoSQLColumns;

        private int _requestDelay;
        private string _loadOptions;
        private bool _documentPortMapped;
        private string _columnsForLookup;
        private bool _enableCustomLookupQuery;
        private int _connectionMaxParallelThreads;
        private int _maxParallelThreads;
        private int _bufferCount;
        private TelriTor.Common.QuerySpecs _querySpecs;
        private int _processedRowCount;

        /// <summary>
        /// Raised by the TableName setter on a destination rename and read by validation to ask for
        /// new metadata.
        /// </summary>
        private bool _tableNameChanged;
        private string _tableName;
        protected string TableName
        {
            get { return _tableName; }
            set
            {
                if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter)
                {
                    // A rename is only flagged on a destination, and only when both the old and new
                    // names are non-empty and differ. Setting the name for the first time or
                    // clearing it does not count.
                    if (!string.IsNullOrEmpty(_tableName) && !string.IsNullOrEmpty(value))
                    {
                        if (value != _tableName)
                        {
                            _tableNameChanged = true;
                        }
                    }
                }
                _tableName = value;
            }
        }
        protected string _query;
        protected string Query
        {
            get { return _query; }
            set { _query = value; }
        }

        /// <summary>
        /// Fixed at construction; true only when the concrete type implements ISupportJsonConvert.
        /// </summary>
        private bool _supportsJsonConvert;

        public NoSQLComponentBase(string className, Microsoft.SqlServer.Dts.Pipeline.ComponentType componentType,
          bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, TelriTor.Common.NoSql.NoSQLType noSQLType) :
          base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform, false)
        {
            // The NoSQLType property has a private setter, so the store type can only be chosen
            // here.
            NoSQLType = noSQLType; 

            // The JsonSource is created with an empty name and then pointed back at this
            // component, so JSON path settings and columns are read from this component's own
            // metadata.
            if (this is ISupportJsonConvert)
            {
                _supportsJsonConvert = true;
                _jsonSource = new TelriTor.PowerPack.Adapter.JsonSource.JsonSource("");
                _jsonConvert = (ISupportJsonConvert)this;
                InitJsonSource();
            }
        }
        public override void ReinitializeMetaData()
        {
            // Rebuilds all metadata from the current properties; the property load must come first
            // because the column builders read TableOrQuery, EnableJsonPath and the output mode.
            base.ReinitializeMetaData();
            AlwaysUseAllVirtualInputColumns = false;

            LoadProperties();

            // Each generator returns early for the wrong component type, so a source builds only
            // outputs and a destination builds only external input columns.
            GenerateOutputColumns();
            GenerateInputColumns();

            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        /// <summary>
        /// Table mode returns the table name; any other access mode returns the query, which
        /// LoadProperties has already expanded for variable placeholders.
        /// </summary>
        public string TableOrQuery
        {
            get
            {
                if (AccessMode == DataAccessMode.Table)
                    return TableName;
                else
                    return Query;
            }
        }

        /// <summary>
        /// The upgrade goes through the normal property creation path, with an extra creator run
        /// first for properties that older packages lack.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            base.PerformUpgrade(pipelineVersion, new Action(UpgradeCustomProperties));
        }

        private void UpgradeCustomProperties()
        {
            CreateCustomProperties(new Action(CreateUpgradeProperties));
        }

        /// <summary>
        /// Runs before the common property set; upgraded packages get the output mode with
        /// RawJosnOut as its default, whereas new components get SeparateColumnPerProp from
        /// CreateJsonProperties.
        /// </summary>
        private void CreateUpgradeProperties()
        {
            if (this is ISupportDestinationOperation)
            {
                CreateDestinationOperationProperty();
            }
            if (this is ISupportJsonConvert)
            {
                CreateOutputModeProperty(TelriTor.Common.Util.JsonColumnOutputMode.RawJosnOut);
                CreateDateParseProperties(TelriTor.Common.DateParseHandling.DateTime);
            }
            CreateLoadOptionsProperty();
        }

        /// <summary>
        /// Setting TypeConverter to the enum's assembly-qualified name lets the designer show the
        /// enum values in a drop-down.
        /// </summary>
        private void CreateOutputModeProperty(TelriTor.Common.Util.JsonColumnOutputMode e = TelriTor.Common.Util.JsonColumnOutputMode.SeparateColumnPerProp)
        {
            CreatePropertySafe(JsonSource.Consts.PROP_OUTPUT_MODE, ResComponentMetaData.OutputModePropName, e, "", true).TypeConverter = typeof(TelriTor.Common.Util.JsonColumnOutputMode).AssemblyQualifiedName;
        }

        private void CreateIndentProperty()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(JsonSource.Consts.PROP_INDENT_OUTPUT, ResComponentMetaData.IndentPropName, false, "", true);
        }

        private void CreateDateParseProperties(TelriTor.Common.DateParseHandling e = TelriTor.Common.DateParseHandling.DateTime)
        {
            CreatePropertySafe(JsonSource.Consts.PROP_DATEFORMATSTRING, ResComponentMetaData.DateFormatStringPropName, "", "", true);
            CreatePropertySafe(JsonSource.Consts.PROP_DATEPARSEHANDLING, ResComponentMetaData.DateParseHandlingPropName, e, "", true).TypeConverter = typeof(TelriTor.Common.DateParseHandling).AssemblyQualifiedName;
        }

        private void CreateFloatParseHandlingProperty(TelriTor.Common.FloatParseHandling e = TelriTor.Common.FloatParseHandling.Double)
        {
            CreatePropertySafe(JsonSource.Consts.PROP_FLOATPARSEHANDLING, ResComponentMetaData.FloatParseHandlingPropName, e, "", true).TypeConverter = typeof(TelriTor.Common.FloatParseHandling).AssemblyQualifiedName;
        }

        /// <summary>
        /// Sources and transforms only; nothing is built until a valid connection is assigned, so a
        /// component without one keeps its old columns.
        /// </summary>
        protected void GenerateOutputColumns()
        {
            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter)
                return;
            
            if (IsValidConnectionAssigned())
            {
                Context = CreateNoSQLContext();

                // With JSON path on, columns come from parsing sampled documents through the
                // JsonSource filter; otherwise they come from the context's own column scan of the
                // table or query.
                if (EnableJsonPath)
                {
                    // The JsonSource must be re-bound and its filter reloaded before sampling,
                    // because the filter reads the current property values.
                    InitJsonSource();
                    _jsonSource.LoadFilterInfo();
                    PopulateOutputColumnsFromJsonPath(Context, TableOrQuery, true);
                }
                else
                {
                    PopulateOutputColumns(Context, TableOrQuery, true);
                }
            }
        }
        /// <summary>
        /// Destinations and transforms only; it rebuilds the input's external columns that users
        /// map upstream columns onto.
        /// </summary>
        protected void GenerateInputColumns()
        {
            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter)
                return;
            if (IsValidConnectionAssigned())
            {
                Context = CreateNoSQLContext();
                // The returned list is not used here; the call's effect is the rebuilt external
                // column collection.
                var list = PopulateInputExternalColumns(Context, TableOrQuery);
            }
        }

        /// <summary>
        /// A custom creator runs before the default and common properties, so subclasses and the
        /// upgrade path can create properties first.
        /// </summary>
        protected virtual void CreateCustomProperties(Action customPropsCreator = null)
        {
            if (customPropsCreator != null)
                customPropsCreator();

            base.CreateDefaultProperties();

            CreateTableNameProperty();
            CreateBatchSizeProperty();
            CreateAccessModeProperty();
            CreateQueryProperty();
            if (_supportsJsonConvert)
            {
                CreateJsonProperties();
            }
            // Join columns are offered only to destinations that support operations and also
            // implement ISupportJoinColumns.
            if (this is ISupportDestinationOperation)
            {
                CreateDestinationOperationProperty();
                if (SupportsJoinColumns)
                {
                    CreateColumnsForLookupProperty();
                }
            }
            if (this is ISupportMultiThreads)
            {
                CreateMultiThreadsProp();
            }
            // Load options are created for every component; the method itself returns at once
            // unless ISupportLoadOptions is implemented.
            CreateLoadOptionsProperty();
            if (this is ISupportRequestDelay)
                CreateRequestDelayProperty();
        }

        private void CreateRequestDelayProperty()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(NoSQLConsts.PROP_REQUEST_DELAY, "", 0, "", true);
        }

        /// <summary>
        /// Creates the parallel threads property with a default of 4.
        /// </summary>
        public void CreateMultiThreadsProp()
        {
            CreatePropertySafe(NoSQLConsts.PROP_PARALLEL_THREADS, "", 4, "", true);
        }
        /// <summary>
        /// Falls back to 4 when the property is absent; BuildQuerySpecs treats a value of zero or
        /// below as "use the connection's limit".
        /// </summary>
        public int GetParallelThreads()
        {
            return GetProperty(NoSQLConsts.PROP_PARALLEL_THREADS, 4);
        }

        private void CreateAccessModeProperty()
        {
            CreatePropertySafe(NoSQLConsts.PROP_ACCESS_MODE, ResComponentMetaData.OdbcDestAccessMode, DataAccessMode.Table, "", true).TypeConverter = typeof(DataAccessMode).AssemblyQualifiedName;
        }

        /// <summary>
        /// The key column property exists only for update or upsert support; a load options
        /// provider can replace the default description with its own join criteria text.
        /// </summary>
        private void CreateColumnsForLookupProperty()
        {
            if (SupportsUpdate || SupportsUpsert)
            {
                string desc = ResComponentMetaData.KeyColumns;
                if (SupportsLoadOptions)
                {
                    if (!string.IsNullOrEmpty(LoadOptionsSupport.JoinCriteriaDescription))
                    {
                        desc = LoadOptionsSupport.JoinCriteriaDescription;
                    }
                }
                var prop = CreatePropertySafe(NoSQLConsts.PROP_JOIN_COLUMNS, desc, "", "", true);
            }
        }

        /// <summary>
        /// Creates the JSON output properties, then lets the JsonSource add its JSON path
        /// properties to the same component.
        /// </summary>
        private void CreateJsonProperties()
        {
            CreateOutputModeProperty(TelriTor.Common.Util.JsonColumnOutputMode.SeparateColumnPerProp);
            CreateIndentProperty();
            CreateDateParseProperties(TelriTor.Common.DateParseHandling.DateTime);
            _jsonSource.CreateJsonPathSupportProps();
        }

        private void CreateQueryProperty()
        {
            // The query property gets a multi-line text editor in the designer.
            CreatePropertySafe(NoSQLConsts.PROP_QUERY, ResComponentMetaData.QueryPropertyDesc, "", "", true).UITypeEditor = SsisHelper.GetTextEditor();
        }

        public override DTSValidationStatus Validate()
        {
            //In Validation phase User property values are not set yet visit this link https://msdn.microsoft.com/en-us/library/ms137655.aspx to find out when values are set
            return ValidateComponent(null);
        }
        /// <summary>
        /// Loads properties first so every check sees current values; Validate passes no column
        /// processor, so the mapped columns are only classified here.
        /// </summary>
        private DTSValidationStatus ValidateComponent(Action<IDTSInputColumn100> inputColProcessor)
        {
            LoadProperties();

            var vr = ValidateCommonThings(false);
            // Only a corrupt result stops the checks at this point; broken or needs-new-metadata
            // results from the common checks are not returned here.
            if (vr == DTSValidationStatus.VS_ISCORRUPT) return vr;

            vr = ValidateDestinationSettings();
            // Any non-valid destination result, including VS_NEEDSNEWMETADATA, is returned before
            // the mapping checks.
            if (vr != DTSValidationStatus.VS_ISVALID) return vr;

            // Mapping analysis runs only for components that accept a whole document through a
            // named port, and it always reads the first input.
            ISupportDocLoad supportDocLoad = this as ISupportDocLoad;
            if (supportDocLoad != null)
            {
                IDTSInput100 input = base.ComponentMetaData.InputCollection[0];
                IDTSInputColumnCollection100 inputCols = input.InputColumnCollection;

                // Finds the external column named after the port; a null result means no input
                // column can count as the raw document.
                var extMetaColumn = TelriTor.PowerPack.Common.SsisHelper.GetExternalColumnByName(input, supportDocLoad.PortName, false);

                foreach (IDTSInputColumn100 item in inputCols)
                {
                    // Only input columns with a positive lineage ID are treated as mapped here.
                    if (item.LineageID > 0)
                    {
                        if (extMetaColumn != null && item.ExternalMetadataColumnID == extMetaColumn.ID)
                        {
                            RawDocMapped = true;
                        }
                        else
                        {
                            OtherMapped = true;
                        }

                        if (inputColProcessor != null)
                            inputColProcessor(item);
                    }
                }

                // For update or upsert, other mappings are ignored unless the component also
                // implements ISupportSingleMapForUpdate, so the later mixed-mapping warning does
                // not fire.
                if (this is ISupportUpdate || this is ISupportUpsert)
                {
                    if (!(this is ISupportSingleMapForUpdate))
                        OtherMapped = false;
                }

                // Delete with both the document and other columns mapped only warns; validation
                // still succeeds.
                if (this is ISupportDelete && RawDocMapped)
                {
                    if (DestOperation == DestinationOperation.Delete && OtherMapped)
                    {
                        FireWarning(string.Format(ResComponentMetaData.MixedMappingWarning_D, supportDocLoad.PortName));
                    }
                }

                // Insert or Reload with the document and other columns mapped also warns without
                // failing.
                if (RawDocMapped && OtherMapped)
                {
                    if (DestOperation == DestinationOperation.Insert || DestOperation == DestinationOperation.Reload)
                    {
                        FireWarning(string.Format(ResComponentMetaData.MixedMappingWarning_J, supportDocLoad.PortName));
                    }
                }
            }

            return DTSValidationStatus.VS_ISVALID;
        }
        private bool SupportsUpdate { get { return this is ISupportUpdate; } }
        private bool SupportsJoinColumns { get { return this is ISupportJoinColumns; } }
        private bool SupportsUpsert { get { return this is ISupportUpsert; } }
        private bool SupportsDelete { get { return this is ISupportDelete; } }
        private bool SupportsReload { get { return this is ISupportReload; } }
        private bool SupportsReplace { get { return this is ISupportReplace; } }
        private bool SupportsDocLoad { get { return this is ISupportDocLoad; } }
        private bool SupportsLoadOptions { get { return this is ISupportLoadOptions; } }
        private ISupportMultiThreads MultiThreadsSupport { get { return (this as ISupportMultiThreads); } }
        private bool SupportsCustomLookupQuery { get { return this is ISupportCustomLookupQuery; } }
        /// <summary>
        /// Runs its checks in order and returns at the first failure: the operation must be
        /// supported, then key or mapping rules for update-style and delete operations, then a
        /// table or query must be present, and last the metadata must exist.
        /// </summary>
        private DTSValidationStatus ValidateDestinationSettings()
        {
            // Insert is never rejected here; each other operation needs its matching marker
            // interface, and the error lists what the component does support.
            if ((DestOperation == DestinationOperation.Update && !SupportsUpdate) ||
            (DestOperation == DestinationOperation.UpdateOrInsert && !SupportsUpsert) ||
            (DestOperation == DestinationOperation.Delete && !SupportsDelete) ||
            (DestOperation == DestinationOperation.Reload && !SupportsReload) ||
            (DestOperation == DestinationOperation.Replace && !SupportsReplace))
            {
                FireError(string.Format(ResComponentMetaData.UnSupportedOperationError_Args, DestOperation, SupportedOperations));
                return DTSValidationStatus.VS_ISBROKEN;
            }

            // Update, UpdateOrInsert and Replace need a way to find existing records: join
            // columns, key columns in ColumnsForLookup, or a mapped document port.
            if (DestOperation == DestinationOperation.Update ||
                DestOperation == DestinationOperation.UpdateOrInsert ||
                DestOperation == DestinationOperation.Replace)
            {
                // A custom lookup query skips the join column checks entirely.
                if (SupportsJoinColumns && !EnableCustomLookupQuery)
                {
                    var keys = GetJoinColumns(false);
                    if (keys == null || keys.Count == 0)
                    {
                        // With no join columns resolved, the check passes only when the document
                        // port is mapped and ColumnsForLookup is also set.
                        if (!DocumentPortMapped || string.IsNullOrEmpty(ColumnsForLookup))
                        {
                            FireError(DestOperation.ToString() + ResComponentMetaData.KeyColsMissingError_Suffix);
                            return DTSValidationStatus.VS_ISBROKEN;
                        }
                    }
                    // Even with join columns, either ColumnsForLookup or a mapped document port
                    // must be present.
                    if (string.IsNullOrEmpty(ColumnsForLookup) && !DocumentPortMapped) //If Columns for lookup defined you can use jsonpath mapping as well
                    {
                        FireError(DestOperation.ToString() + ResComponentMetaData.KeyColsMissingError_Suffix2);
                        return DTSValidationStatus.VS_ISBROKEN;
                    }
                }
                else if (!(this is ISupportSingleMapForUpdate))
                {
                    // Components without join column support only need some mapping, either the
                    // document port or another column.
                    if (!DocumentPortMapped && !OtherMapped)
                    {
                        FireError(string.Format(ResComponentMetaData.MappingMissingError_Args, ResComponentMetaData.UpdateMappingMissingError_Format));
                        return DTSValidationStatus.VS_ISBROKEN;
                    }
                }
            }

            // Delete needs join columns from the mapped inputs or a mapped document port;
            // ColumnsForLookup alone is not checked here.
            if (DestOperation == DestinationOperation.Delete)
            {
                var keys = GetJoinColumns(false);
                if (keys == null || keys.Count == 0)
                {
                    if (!DocumentPortMapped)
                    {
                        FireError(DestOperation.ToString() + ResComponentMetaData.DeleteKeyColsMissingError_Suffix);
                        return DTSValidationStatus.VS_ISBROKEN;
                    }
                }
            }

            // The table or query for the active access mode must be non-empty.
            if (AccessMode == DataAccessMode.Table)
            {
                if (string.IsNullOrEmpty(TableName))
                {
                    FireError(ResComponentMetaData.TableEmpty + " when mode is  " + DataAccessMode.Table.ToString());
                    return DTSValidationStatus.VS_ISBROKEN;
                }
            }

            if (AccessMode == DataAccessMode.Query)
            {
                if (string.IsNullOrEmpty(Query))
                {
                    FireError(ResComponentMetaData.QueryEmpty + " when mode is  " + DataAccessMode.Query.ToString());
                    return DTSValidationStatus.VS_ISBROKEN;
                }
            }

            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter)
            {
                // A destination with no external columns, or with a renamed table, asks the designer
                // to call ReinitializeMetaData.
                if (base.ComponentMetaData.InputCollection[0].ExternalMetadataColumnCollection.Count == 0 || _tableNameChanged)
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
            }

            // A source with no external output columns, or whose table name changed, asks for new
            // metadata.
            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter)
            {
                if (base.ComponentMetaData.OutputCollection[0].ExternalMetadataColumnCollection.Count == 0 || _tableNameChanged)
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
            }
            return DTSValidationStatus.VS_ISVALID;
        }
        /// <summary>
        /// Insert is always listed first; the others follow in a fixed order. For a component that
        /// supports Delete and Update, the result is "Insert, Delete, Update".
        /// </summary>
        private string SupportedOperations
        {
            get
            {
                string val = DestinationOperation.Insert.ToString() + ", ";
                if (SupportsReload)
                    val += DestinationOperation.Reload.ToString() + ", ";
                if (SupportsDelete)
                    val += DestinationOperation.Delete.ToString() + ", ";
                if (SupportsUpdate)
                    val += DestinationOperation.Update.ToString() + ", ";
                if (SupportsUpsert)
                    val += DestinationOperation.UpdateOrInsert.ToString() + ", ";
                if (SupportsReplace)
                    val += DestinationOperation.Replace.ToString() + ", ";

                // TrimEnd strips any trailing commas and spaces, which removes the separator after
                // the last name.
                val = val.TrimEnd(", ".ToCharArray());
                return val;
            }
        }

        /// <summary>
        /// m_connection is cleared first, so any failure below leaves it null instead of holding a
        /// connection from an earlier run.
        /// </summary>
        public override void AcquireConnections(object transaction)
        {
            m_connection = null;

            LoadLoggingProperties();

            Microsoft.SqlServer.Dts.Runtime.ConnectionManager cm;
            try
            {
                // Always uses the first runtime connection; a lookup exception and a null manager
                // are both reported as a missing connection.
                cm = TelriTor.PowerPack.Common.SsisHelper.GetConnectionManagerFromRuntimeConnection(0, base.ComponentMetaData);
            }
            catch (Exception e)
            {
                FireError(ResComponentMetaData.MissingConnectionError + e.Message);
                return;
            }

            if (cm == null)
            {
                FireError(ResComponentMetaData.MissingConnectionError + ".");
                return;
            }

            try
            {
                // A DtsBaseConnection gets this component as its logger so the connection's
                // messages reach the package log.
                DtsBaseConnection dtsCon = cm.InnerObject as DtsBaseConnection;

                if (dtsCon != null)
                {
                    dtsCon.Logger = this;
                }

                m_connection = SsisHelper.GetConnectionFromRuntimeComponent(cm);
            }
            catch (Exception e)
            {
                // Errors from resolving the connection object are reported after GetCleanError,
                // and the method returns without rethrowing.
                string cleanError = GetCleanError(e);
                FireError(ResComponentMetaData.ConnectionAssignError + cleanError);
            }
        }

        /// <summary>
        /// Only an ISupportConnect connection can be closed, and only when disconnectPhysically is
        /// true; in every other case the call does nothing.
        /// </summary>
        static void SafeCloseConnection(object m_connection, bool disconnectPhysically = false)
        {
            if (m_connection == null) return;

            TelriTor.Common.Connectivity.ISupportConnect customConn = m_connection as TelriTor.Common.Connectivity.ISupportConnect;
            if (customConn != null)
            {
                if (disconnectPhysically)
                    customConn.Disconnect();
            }
        }

        public override void ReleaseConnections()
        {
            // Passing false keeps any physical connection open; only the component's reference is
            // dropped.
            SafeCloseConnection(m_connection, false);
            m_connection = null;
        }

        private void CreateBatchSizeProperty()
        {
            // Batch size defaults to 500 rows; ProcessInput saves a batch each time the running
            // row index is a multiple of it.
            CreatePropertySafe(NoSQLConsts.PROP_BATCHSIZE, "Commit Rows after batch is processed", 500, "", true);
        }

        private void CreateDestinationOperationProperty()
        {
            CreatePropertySafe(NoSQLConsts.PROP_DEST_OPERATION, ResComponentMetaData.DestinationOperation, DestinationOperation.Insert, "", true).TypeConverter = typeof(TelriTor.PowerPack.Common.DestinationOperation).AssemblyQualifiedName;
        }

        private void CreateLoadOptionsProperty()
        {
            // Components without ISupportLoadOptions get no load options property.
            if (!SupportsLoadOptions)
                return;

            var prop = CreatePropertySafe(NoSQLConsts.PROP_LOAD_OPTIONS, LoadOptionsSupport.LoadOptionsDescription, LoadOptionsSupport.DefaultLoadOptions, "", true);
        }

        private void CreateTableNameProperty()
        {
            CreatePropertySafe(NoSQLConsts.PROP_TABLE_NAME, ResComponentMetaData.TableName, "", "", true).TypeConverter = TelriTor.PowerPack.Common.SsisHelper.GetTableEditor();
        }

        /// <summary>
        /// Reads every property into fields; metadata building, validation and PreExecute all call
        /// it, so it must be able to run again without side effects on the component's metadata.
        /// </summary>
        protected virtual void LoadProperties()
        {
            LoadCommonProperties();

            // JSON settings load only for JSON-capable components; elsewhere they keep their
            // defaults, which keeps EnableJsonPath false.
            if (_supportsJsonConvert)
            {
                OutputMode = this.GetProperty<TelriTor.Common.Util.JsonColumnOutputMode>(JsonSource.Consts.PROP_OUTPUT_MODE, TelriTor.Common.Util.JsonColumnOutputMode.SeparateColumnPerProp);
                Indent = GetProperty(JsonSource.Consts.PROP_INDENT_OUTPUT, false);
                EnableJsonPath = GetProperty(JsonSource.Consts.PROP_ENABLE_JSONPATH, false);
                DateFormatString = this.GetProperty<string>(JsonSource.Consts.PROP_DATEFORMATSTRING, "");
                // SeparateColumnPerOutputMode turns JSON path support off even when its property
                // is set.
                if (OutputMode == TelriTor.Common.Util.JsonColumnOutputMode.SeparateColumnPerOutputMode)
                    EnableJsonPath = false;
            }
            // Assigning the field directly bypasses the TableName setter, so loading a value never
            // counts as a rename.
            _tableName = this.GetProperty<string>(NoSQLConsts.PROP_TABLE_NAME, "");
            BatchSize = GetProperty(NoSQLConsts.PROP_BATCHSIZE, 500);
            ColumnsForLookup = this.GetProperty<string>(NoSQLConsts.PROP_JOIN_COLUMNS, "");
            // Access mode and destination operation are stored as integers and cast back to their
            // enums, with 0 as the default.
            AccessMode = (DataAccessMode)GetProperty(NoSQLConsts.PROP_ACCESS_MODE, 0);

            if (this is ISupportRequestDelay)
                RequestDelay = GetProperty(NoSQLConsts.PROP_REQUEST_DELAY, 0);

            if (this is ISupportCustomLookupQuery)
                EnableCustomLookupQuery = GetProperty(NoSQLConsts.PROP_ENABLE_CUSTOM_LOOKUP_QUERY, false);

            if (this is ISupportDestinationOperation)
                DestOperation = (DestinationOperation)GetProperty(NoSQLConsts.PROP_DEST_OPERATION, 0);

            // The query is expanded for variable placeholders in ConvertForMeta date mode, so
            // TableOrQuery returns the expanded text.
            _query = this.GetProperty<string>(NoSQLConsts.PROP_QUERY, "");
            //Logging setting comes from PipelineComponentBase class

            _query = ReplaceVariablePlaceholders(_query, new TelriTor.Common.Data.DateTimeConversionArg() { Mode = TelriTor.Common.Data.DateTimeConversionMode.ConvertForMeta }, true);

            // Computed after the other properties, because detection loads the input columns.
            DocumentPortMapped = IsDocumentPortMapped();
            if (SupportsLoadOptions)
            {
                LoadOptions = GetProperty(NoSQLConsts.PROP_LOAD_OPTIONS, LoadOptionsSupport.DefaultLoadOptions, true);
            }
        }

        protected int RequestDelay
        {
            get { return _requestDelay; }
            set { _requestDelay = value; }
        }
        private ISupportLoadOptions LoadOptionsSupport { get { return this as ISupportLoadOptions; } }
        private string LoadOptions
        {
            get { return _loadOptions; }
            set { _loadOptions = value; }
        }

        /// <summary>
        /// The document port counts as mapped when any loaded input column info has an empty
        /// external column name.
        /// </summary>
        private bool IsDocumentPortMapped()
        {
            if (!SupportsDocLoad)
                return false;

            //Check If Document port is actually mapped or not
            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter)
            {
                // On a destination, the input column infos are loaded first so that
                // GetInputColInfos has data to check.
                LoadInputCols(new Action<IDTSInputColumn100, IColumnInfo>(OnInputColumnLoaded), false);
            }

            var lenList = GetInputColInfos(false, false);
            if (lenList == null)
                return false;
            return lenList.Exists(col => col.ExternalColumnName == "");
        }

        private bool DocumentPortMapped
        {
            get { return _documentPortMapped; }
            set { _documentPortMapped = value; }
        }

        private string ColumnsForLookup
        {
            get { return _columnsForLookup; }
            set { _columnsForLookup = value; }
        }
        private bool EnableCustomLookupQuery
        {
            get { return _enableCustomLookupQuery; }
            set { _enableCustomLookupQuery = value; }
        }
        protected void CreateRuntimeConnections(string runtimeConnName, string desc)
        {
            CreateRuntimeConnections(true, runtimeConnName, desc);
        }

        /// <summary>
        /// Resolves the connection from the first runtime connection and keeps a cloud connection's
        /// MaxParallelThreads for BuildQuerySpecs, which falls back to it.
        /// </summary>
        private INoSQLContext CreateNoSQLContext()
        {
            var cm = SsisHelper.GetConnectionFromRuntimeComponent(SsisHelper.GetConnectionManagerFromRuntimeConnection(0, base.ComponentMetaData));
            var scc = cm as CloudConnectionBase;
            if (scc != null)
            {
                _connectionMaxParallelThreads = scc.MaxParallelThreads;
            }

            // The component's ClassName selects both the helper and the context implementation in
            // the factory.
            string requestType = ClassName;
            INoSQLHelper helper = _noSQLFactory.CreateNoSQLHelper(requestType, cm);

            var context = _noSQLFactory.CreateNoSQLContext(requestType, helper);
            // The context gets the output mode and indent values from the last LoadProperties
            // call, so properties must be loaded before the context is created.
            if (context is ISupportColumnOutputMode)
            {
                ((ISupportColumnOutputMode)context).ColumnOutputMode = OutputMode;
                ((ISupportColumnOutputMode)context).IndentOutput = Indent;
            }
            return context;
        }

        /// <summary>
        /// Rebuilds a destination's external columns from scratch; input column mappings are
        /// removed first and must be redone by the user.
        /// </summary>
        private List<IColumnInfo> PopulateInputExternalColumns(INoSQLContext context, string colName)
        {
            var inp = GetInput();
            inp.InputColumnCollection.RemoveAll();
            IDTSExternalMetadataColumnCollection100 extColsWithErrors = inp.ExternalMetadataColumnCollection;
            extColsWithErrors.RemoveAll();

            HashSet<string> skipColNames = new HashSet<string>();

            // Scans the target through the context; the returned column list drives everything
            // below, and skipColNames is checked later against upstream names.
            var loadedColInfos = SsisNoSQLHelper.PopulateOutputColumnsFromNoSQLContext(context, colName, false, null, true, 100, skipColNames, 0, null, GetPredefinedColumns(), ScanOptions, null);

            var supportDocLoad = this as ISupportDocLoad;
            var skipColNames2 = new Dictionary<string, string>();

            if (supportDocLoad != null)
            {
                // The document port becomes an NTEXT external column unless the scan already
                // returned a column with that name.
                var colInfo = AddExternalColumnIfMissing(extColsWithErrors, supportDocLoad.PortName, 
                    supportDocLoad.PortDescription, Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType.DT_NTEXT, 0, 0, 0, 0, loadedColInfos);

                // Remembers the port name so the fallback below does not add it a second time.
                skipColNames2.Add(supportDocLoad.PortName, supportDocLoad.PortName);

                //Need this to :Add columns for Account and AccountName (when Column Pattern = Account%)
                if (!string.IsNullOrEmpty(supportDocLoad.ColumnPatternToAdd) && inp.IsAttached)
                {
                    // When a column pattern is set and the input is attached, each upstream column
                    // whose name contains the pattern also gets an external column of the upstream
                    // type.
                    foreach (IDTSVirtualInputColumn100 column in inp.GetVirtualInput().VirtualInputColumnCollection)
                    {
                        try
                        {
                            var virtName = column.Name;
                            var virtDesc = column.Description;
                            if (!virtName.Contains(supportDocLoad.ColumnPatternToAdd))
                                continue;

                            AddExternalColumnIfMissing(extColsWithErrors, virtName,
                                virtDesc, column.DataType, column.Length, column.Precision,
                                column.Scale, column.CodePage, loadedColInfos);

                            if (!skipColNames2.ContainsKey((virtName)))
                                skipColNames2.Add(virtName, virtName);

                        }
                        catch (System.Runtime.InteropServices.COMException error)
                        {
                            // A COM failure is rethrown with the column name and the component's
                            // description of the error code.
                            throw new Exception("Failed to set output column name for Output Column " + column.Name + ". Message: " + this.ComponentMetaData.GetErrorDescription(error.ErrorCode), error);
                        }
                    }
                }
            }

            // If the scan found nothing, the external columns come from the required-column
            // callback and then from the upstream columns.
            if (loadedColInfos == null || loadedColInfos.Count == 0)
            {
                if (GetRequiredNoSQLColumns != null)
                {
                    foreach (IColumnInfo col in GetRequiredNoSQLColumns(context, colName))
                    {
                        // Dictionary.Add throws if a required column's name is already present,
                        // for example the document port name.
                        skipColNames2.Add(col.Name, col.Name);

                        var colInfo = new ColumnInfoBase()
                        {
                            Name = col.Name,
                            DataTypeBase = col.DataTypeBase,
                            Length = col.Length,
                            Precision = col.Precision,
                            Scale = col.Scale,
                            CodePage = col.CodePage,
                        };

                        IDTSExternalMetadataColumn100 outCol = extColsWithErrors.New();
                        outCol.Name = colInfo.Name;
                        TelriTor.PowerPack.Common.SsisHelper.SetDataTypeForExternalColumn(outCol, colInfo);
                        colInfo.ExternalColumn = new ColumnInfoBase(outCol.Name, outCol.DataType, outCol.Length, outCol.Precision, outCol.Scale, outCol.CodePage) { Id = outCol.ID };
                    }
                }

                // Each upstream column becomes an external column with the same type, except the
                // reserved input column and names already added.
                foreach (IDTSVirtualInputColumn100 column in inp.GetVirtualInput().VirtualInputColumnCollection)
                {
                    if (column.Name == NoSQLConsts.COL_INPUT)
                        continue;

                    if (skipColNames2.ContainsKey(column.Name))
                        continue;

                    if (skipColNames.Contains(column.Name))
                        continue;

                    var colInfo = new ColumnInfoBase(column.Name, column.DataType, column.Length, column.Precision, column.Scale, column.CodePage);
                    IDTSExternalMetadataColumn100 outCol = extColsWithErrors.New();
                    outCol.Name = colInfo.Name;

                    TelriTor.PowerPack.Common.SsisHelper.SetDataTypeForExternalColumn(outCol, colInfo);

                    colInfo.ExternalColumn = new ColumnInfoBase(outCol.Name, outCol.DataType, outCol.Length, outCol.Precision, outCol.Scale, outCol.CodePage) { Id = outCol.ID };
                }
            }
            else
            {
                // When the scan found columns, each one becomes an external column, and each
                // scanned column info gets a copy of the created column and its ID.
                foreach (var col in loadedColInfos)
                {
                    IDTSExternalMetadataColumn100 outCol = extColsWithErrors.New();
                    outCol.Name = col.Name;
                        
                    TelriTor.PowerPack.Common.SsisHelper.SetDataTypeForExternalColumn(outCol, col);

                    col.ExternalColumn = new ColumnInfoBase(outCol.Name, outCol.DataType, outCol.Length, outCol.Precision, outCol.Scale, outCol.CodePage) { Id = outCol.ID };
                }
            }

            return loadedColInfos;
        }

        /// <summary>
        /// Returns null and adds nothing when the scanned list already has that exact name, so the
        /// scan's type wins over the given type.
        /// </summary>
        private static IDTSExternalMetadataColumn100 AddExternalColumnIfMissing(IDTSExternalMetadataColumnCollection100 extCols, string name, string description,
            Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType dataType, int length, int precision, int scale, int codePage, List<IColumnInfo> loadedColInfos)
        {
            if (loadedColInfos.FindIndex(col => col.Name == name) >= 0)
                return null;

            IDTSExternalMetadataColumn100 extCol = extCols.New();
            extCol.Name = name;
            extCol.Description = description;
            var colInfo = new ColumnInfoBase(extCol.Name, dataType, length, precision, scale, codePage);
            TelriTor.PowerPack.Common.SsisHelper.SetDataTypeForExternalColumn(extCol, colInfo);
            return extCol;
        }

        /// <summary>
        /// On a transform, the reserved input column is excluded from the generated outputs; the
        /// scan writes columns straight into the output.
        /// </summary>
        private void PopulateOutputColumns(INoSQLContext context, string colName, bool isOutput = true)
        {
            IDTSOutput100 output = null;
            if (isOutput)
                output = GetOutput();

            HashSet<string> skipColNames = new HashSet<string>();

            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.Transform)
                skipColNames.Add(NoSQLConsts.COL_INPUT);

            var colInfos = SsisNoSQLHelper.PopulateOutputColumnsFromNoSQLContext(context, colName, isOutput, output, false, 100, skipColNames, 0, null, GetPredefinedColumns(), null, null);
        }

        private List<IColumnInfo> GetPredefinedColumns()
        {
            return null;
        }

        /// <summary>
        /// Samples up to 300 rows in raw mode, turns each into JSON and lets the JsonSource filter
        /// decide the output columns from those documents.
        /// </summary>
        private void PopulateOutputColumnsFromJsonPath(INoSQLContext context, string colName, bool isOutput = true)
        {
            IDTSOutput100 output = null;
            if (isOutput)
                output = GetOutput();

            HashSet<string> skipColNames = new HashSet<string>();

            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.Transform)
                skipColNames.Add(NoSQLConsts.COL_INPUT);

            object cnt = null;
            TelriTor.Common.QuerySpecs specs = new TelriTor.Common.QuerySpecs(colName);
            specs.MaxRows = 300;
            specs.RawMode = true;

            if (context is ISupportColumnOutputMode)
            {
                // The sample is read with the same output mode and indent as the context, so
                // sampled JSON has the same shape as run-time JSON.
                specs.JsonColumnOutputMode = ((ISupportColumnOutputMode)context).ColumnOutputMode;
                specs.Indent = ((ISupportColumnOutputMode)context).IndentOutput;
            }

            var rows = context.GetRows(specs, false, ref cnt);

            List<string> jsonStrings = new List<string>();
            TelriTor.Json.JsonFilterInfo filterInfo = _jsonSource.FilterInfo;
            // The filter runs in metadata mode while sampling.
            filterInfo.MetaDataMode = true;
            foreach (var row in rows)
            {
                string jsonValue;
                // In RawJosnOut mode each row is passed through the component's GetJson before
                // parsing; otherwise the row's ToString is used as JSON.
                if (context is ISupportColumnOutputMode && ((ISupportColumnOutputMode)context).ColumnOutputMode == TelriTor.Common.Util.JsonColumnOutputMode.RawJosnOut)
                    jsonValue = _jsonConvert.GetJson(row.ToString()); 
                else
                    jsonValue = row.ToString();

                // Up to 300 JSON strings are taken per row, so the total can exceed the 300
                // sampled rows.
                List<string> tmpJsonStrings = ExtractJsonStrings(ref filterInfo, jsonValue, 300);
                jsonStrings.AddRange(tmpJsonStrings);
            }
            SsisHelper.PopulateOutputColumnsFromJson(jsonStrings, isOutput, output, filterInfo, 0, null, null, null);
        }

        /// <summary>
        /// Extracts JSON strings from the given text through the filter, routing information
        /// messages and variable reads back to this component.
        /// </summary>
        private List<string> ExtractJsonStrings(ref TelriTor.Json.JsonFilterInfo filterInfo, string jsonValue, int extractCount = 100)
        {
            return TelriTor.Json.JsonHelper.GetJsonStringList(default(TelriTor.Common.Ssis.FileValueAccessMode), null, jsonValue, null, null, filterInfo,
                new Action<string>(FireInformation), new Func<string, object>(ReadVariable), null, extractCount);
        }

        public override void PostExecute()
        {
            base.PostExecute();

            CleanupRes();
        }
        /// <summary>
        /// Order matters: ResetData, then loading and context creation, then JSON path output
        /// columns, which need the loaded properties.
        /// </summary>
        public override void PreExecute()
        {
            base.PreExecute();

            ResetData();

            LoadPropsAndInitContext();
            FireInfo(ResComponentMetaData.QueryToBeExecuted + TableOrQuery, true);

            if (EnableJsonPath)
            {
                InitJsonSource();
                _jsonSource.LoadFilterInfo();

                _jsonSource.LoadOutputCols();
            }
        }

        /// <summary>
        /// Marks the JsonSource as used indirectly and binds it to this component's members; the
        /// constructor, metadata build and PreExecute all call it.
        /// </summary>
        private void InitJsonSource()
        {
            _jsonSource.IsIndirectUse = true;
            _jsonSource.InitAlternateMembers(this);
        }

        /// <summary>
        /// Loads properties and the column lists for the component type, then creates the context
        /// and query specs; the null check comes after BuildQuerySpecs.
        /// </summary>
        protected void LoadPropsAndInitContext()
        {
            LoadProperties();

            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter)
            {
                LoadOutputCols(new Action<IDTSOutputColumn100, ColumnInfoBase>(OnOutputColumnLoaded));
            }

            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter)
            {
                LoadInputCols(new Action<IDTSInputColumn100, IColumnInfo>(OnInputColumnLoaded), false);
            }

            // The context must exist before BuildQuerySpecs, which reads the connection thread
            // limit captured here.
            Context = CreateNoSQLContext();

            BuildQuerySpecs();

            if (Context == null)
                throw new ArgumentNullException("NoSQLContext cannot be empty.");
        }
        /// <summary>
        /// Builds the single QuerySpecs object that run-time reads and saves use, from batch size,
        /// output mode, indent, delay and the operation.
        /// </summary>
        private void BuildQuerySpecs()
        {
            _querySpecs = new TelriTor.Common.QuerySpecs(TableOrQuery)
            {
                BatchSize = BatchSize,
                JsonColumnOutputMode = OutputMode,
                Indent = Indent,
            };
            _querySpecs.Logger = this;
            _querySpecs.RequestDelayMs = RequestDelay;
            // A query (rather than a table name) is parsed with the parser type the factory
            // selects for ClassName.
            if (_querySpecs.IsQuery)
                _querySpecs.ParseQuery(_noSQLFactory.GetParserType(ClassName));

            // Raw mode makes reads return whole documents, which ReadRowsToOutput passes to the
            // JsonSource.
            if (EnableJsonPath)
                _querySpecs.RawMode = true; //No need to use cache when JsonPath support is enabled

            // Only operations that must find existing records get join columns, resolved with the
            // flag that allows defaults when none are configured.
            if (DestOperation == DestinationOperation.Update || DestOperation == DestinationOperation.UpdateOrInsert ||
                DestOperation == DestinationOperation.Replace || DestOperation == DestinationOperation.Delete)
            {
                _querySpecs.JoinColumns = GetJoinColumns(true);
            }
            _querySpecs.DataLoadMode = GetDataLoadMode();
            if (MultiThreadsSupport != null)
            {
                // A thread count of zero or below falls back to the connection's limit; a property
                // of 0 with a connection limit of 8 gives 8.
                MaxParallelThreads = MultiThreadsSupport.GetParallelThreads();
                if (MaxParallelThreads <= 0)
                    MaxParallelThreads = _connectionMaxParallelThreads;
                _querySpecs.MaxParallelThreads = MaxParallelThreads;
            }
            if (SupportsLoadOptions)
            {
                // Load options text is parsed into a key/value lookup in connection string form.
                _querySpecs.DataLoadOptions = GetLoadOptionsLookup();
            }
            if (SupportsCustomLookupQuery)
            {
                _querySpecs.EnableCustomLookupQuery = EnableCustomLookupQuery;
            }
        }

        private int MaxParallelThreads
        {
            get { return _maxParallelThreads; }
            set { _maxParallelThreads = value; }
        }

        private Dictionary<string, string> GetLoadOptionsLookup()
        {
            return TelriTor.Common.CommonUtil.GetConnectionStringLookup(LoadOptions);
        }
        /// <summary>
        /// Maps each destination operation to a load mode; Reload loads as Insert because
        /// truncation happens separately on the first buffer, and any other value throws.
        /// </summary>
        private DataLoadMode GetDataLoadMode()
        {
            switch (DestOperation)
            {
                case DestinationOperation.Insert:
                    return DataLoadMode.Insert;
                case DestinationOperation.Reload:
                    return DataLoadMode.Insert;
                case DestinationOperation.Update:
                    return DataLoadMode.Update;
                case DestinationOperation.UpdateOrInsert:
                    return DataLoadMode.Upsert;
                case DestinationOperation.Delete:
                    return DataLoadMode.Delete;
                case DestinationOperation.Replace:
                    return DataLoadMode.Replace;
                default:
                    throw new ArgumentOutOfRangeException(DestOperation.ToString());
            }
        }
        /// <summary>
        /// Resolves join columns from mapped input columns filtered by ColumnsForLookup. Given "Id,
        /// Name" and inputs mapped to Id, Name and Email, the result is Id and Name; for Delete
        /// every mapped input is used regardless of the list.
        /// </summary>
        private List<JoinColumn> GetJoinColumns(bool defColAsLookupIfEmpty = false)
        {
            string colsForLookup = ColumnsForLookup;
            Dictionary<string, string> lookupMapping = new Dictionary<string, string>();
            bool hasMapping = false;
            if (!string.IsNullOrEmpty(colsForLookup))
            {
                // Entries are split on commas and trimmed to form keys; an entry repeated after
                // trimming makes ToDictionary throw.
                lookupMapping = colsForLookup.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToDictionary(item => item.Trim());
                // An "=" or "<->" after the first character marks the list as a mapping, and the
                // whole entry such as "Id=CustomerId" stays the key.
                hasMapping = colsForLookup.IndexOf("=", StringComparison.OrdinalIgnoreCase) > 0
                    || colsForLookup.IndexOf("<->", StringComparison.OrdinalIgnoreCase) > 0;
            }

            var LookupColumns = new List<JoinColumn>();

            bool skipLookupByJsonPath = DocumentPortMapped && defColAsLookupIfEmpty && lookupMapping.Count == 0;
            // Inputs are taken when the operation is Delete, when no lookup list is set, or when
            // the external name is in the list.
            foreach (var item in GetInputColInfos(false, false))
            {
                //Skip if lookup columns defined and particular intput col not in the list
                if (DestOperation == DestinationOperation.Delete || skipLookupByJsonPath || lookupMapping.Count <= 0 || lookupMapping.ContainsKey(item.ExternalColumnName))
                {
                    // Columns with an empty external name are never join columns.
                    if (item.ExternalColumnName != "")
                    {
                        LookupColumns.Add(new JoinColumn(item.ExternalColumnName));
                    }
                }
            }
            // With a mapping, the connection input name in the list, or no columns matched, lookup
            // entries are added as join columns, but only while the document port is mapped.
            if (hasMapping || lookupMapping.ContainsKey(SdkComponent.InitInfo.RuntimeconnectionInputName) || (LookupColumns.Count == 0))
            {
                if (DocumentPortMapped && lookupMapping.Count > 0)
                {
                    foreach (var item in lookupMapping.Keys)
                    {
                        if (!LookupColumns.Any(col => col.ColumnName == item))
                            LookupColumns.Add(new JoinColumn(item));
                    }
                }
            }

            return LookupColumns;
        }

        /// <summary>
        /// Truncates the target only on a destination set to Reload; ProcessInput calls it once, on
        /// the first buffer.
        /// </summary>
        private void TruncateTargetIfReload()
        {
            if (ComponentType == Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter)
            {
                if (DestOperation == DestinationOperation.Reload)
                {
                    // Specs are rebuilt so the truncated table name comes from current properties.
                    BuildQuerySpecs();

                    var sttm = DateTime.Now;
                    FireInformation(ResComponentMetaData.InfoTruncating + _querySpecs.TableName
                        + ResComponentMetaData.InfoTruncating_Mid
                        + DestOperation.ToString() + ResComponentMetaData.InfoTruncating_Suffix);
                    // Elapsed time is measured with DateTime.Now and logged after the truncate
                    // completes.
                    Context.TruncateTable(_querySpecs.TableName);
                    var endtm = DateTime.Now - sttm;
                    FireInformation(ResComponentMetaData.InfoTruncated + endtm.ToString());
                }
            }
        }
        private void OnInputColumnLoaded(IDTSInputColumn100 inputCol, IColumnInfo colInfo)
        {
        }
        private void OnOutputColumnLoaded(IDTSOutputColumn100 outputCol, IColumnInfo colInfo)
        {
        }
        protected override void ResetData()
        {
            base.ResetData();

            CleanupRes();
        }
        public override void OnInputPathAttached(int inputID)
        {
            base.OnInputPathAttached(inputID);
        }

        public void CleanupRes()
        {

        }

        /// <summary>
        /// Copies each buffer row into a Record in the column order of FirstInputColInfos and saves
        /// once the running row index reaches a multiple of BatchSize; leftover rows are saved when
        /// the buffer ends.
        /// </summary>
        public override void ProcessInput(int inputID, Microsoft.SqlServer.Dts.Pipeline.PipelineBuffer buffer)
        {
            // The thread message is logged once per buffer.
            if (MultiThreadsSupport != null)
            {
                if (MaxParallelThreads > 0)
                    FireInformation("Using multithreading for destination. Threads=" + MaxParallelThreads.ToString() + " - Querys will send in sequence");
                else
                    FireInformation("Using multithreading for destination. Threads={EngineThread} - Querys will send in Parallel");
            }

            //First buffer
            if (_bufferCount <= 0)
            {
                // _bufferCount counts buffers, so Reload truncation happens before the first
                // buffer's rows and never again.
                if (DestOperation == DestinationOperation.Reload)
                {
                    //Truncate Table
                    TruncateTargetIfReload();
                }
            }
            _bufferCount++;

            PreCacheForPrimeInput(inputID, buffer);

            bool hasError = false;
            // The processed count restarts for each buffer, while _rowIdx keeps counting across
            // buffers.
            _processedRowCount = 0;

            int rowCount = 0;

            while (buffer.NextRow())
            {
                try
                {
                    List<object> lstValues = new List<object>();

                    // The record holds the same list that the loop fills, so adding values to
                    // Values fills the record.
                    Record rc = new Record(FirstInputColInfos, lstValues);

                    rowCount = rowCount + 1;

                    foreach (var itm in FirstInputColInfos)
                    {
                        var colInfo = (ColumnInfoBase)itm;

                        object val = null;

                        // For Dynamics, the two named property columns are read as raw buffer
                        // objects and stringified; a null throws with a 1-based row number.
                        if (NoSQLType == NoSQLType.Dynamics)
                        {
                            if (colInfo.ExternalColumnName == "oData.ProviderProperties" || colInfo.ExternalColumnName == "oData.ActionProperties")
                            {
                                var resVal = Buffer[colInfo.BufferColumnIndex];
                                if (resVal == null) 
                                {
                                    throw new Exception("Error : Column " + colInfo.ExternalColumnName  + " cannot be null for row " + (_rowIdx + 1) + " (add RowId property or reset input to use default)");
                                }
                                val = resVal.ToString();
                            }
                            else
                                val = TelriTor.PowerPack.Common.SsisHelper.GetBufferValue(colInfo.DataType, colInfo.BufferColumnIndex, Buffer, false);
                        }
                        else
                            val = TelriTor.PowerPack.Common.SsisHelper.GetBufferValue(colInfo.DataType, colInfo.BufferColumnIndex, Buffer, false);

                        ((List<object>)rc.Values).Add(val);
                    }

                    // With BatchSize 500, the 500th row overall triggers a save; rows of one batch
                    // can span buffers.
                    _rows.Add(rc);

                    _processedRowCount++;
                    _rowIdx++;

                    if (_rowIdx % BatchSize == 0)
                    {
                        HandleRows(0, hasError, false);
                    }
                }
                catch (Exception ex)
                {
                    // An exception on one row goes to destination error handling and the loop
                    // moves on to the next row.
                    HandleDestError(0, ex, ref hasError, true);
                }
            }

            // Rows left at the end of the buffer are saved with the flag marking the last part of
            // the batch.
            if (_rows.Count > 0)
            {
                HandleRows(0, hasError, true);
            }
        }

        /// <summary>
        /// Saves every pending row in one call and routes error rows either way, as a success or as
        /// a failure with the batch exception.
        /// </summary>
        private void HandleRows(int inputID, bool hasError, bool isLastSameBatch)
        {
            try
            {
                Context.SaveRecords(_querySpecs, _rows, _errorHandlingOptions);
                hasError = RedirectErrorRowsIfNeeded(inputID, hasError, false, null, isLastSameBatch, false);
                return;
            }
            catch (Exception batchErr)
            {
                hasError = RedirectErrorRowsIfNeeded(inputID, hasError, true, batchErr, isLastSameBatch, false);
            }
            finally
            {
                // The pending list is cleared in both cases, so a failed batch is not saved again.
                _rows.Clear();
            }
        }

        public override void PrimeOutput(int outputs, int[] outputIDs, Microsoft.SqlServer.Dts.Pipeline.PipelineBuffer[] buffers)
        {
            try
            {
                ReadRowsToOutput(outputs, outputIDs, buffers);
            }
            catch (Exception ex)
            {
                // Any read failure is passed to ThrowEmptyPasswordError with the connection and
                // the error callback.
                TelriTor.PowerPack.Common.SsisHelper.ThrowEmptyPasswordError(ex, m_connection, FireError,
                        "", LogLevel);
            }
        }

        /// <summary>
        /// Reads batches from the context until a batch yields no rows or the continuation value
        /// comes back null, writing each row to the output buffer, then closes the main and error
        /// outputs.
        /// </summary>
        private void ReadRowsToOutput(int maskFake, int[] outputIDs, Microsoft.SqlServer.Dts.Pipeline.PipelineBuffer[] buffers)
        {
            // With JSON path on, the JsonSource caches the output buffers first and then this
            // component does.
            if (EnableJsonPath)
            {
                _jsonSource.PreCacheForPrimeOutput(maskFake, outputIDs, buffers, base.ComponentMetaData);
                PreCacheForPrimeOutput(maskFake, outputIDs, buffers, base.ComponentMetaData);
            }
            else
                PreCacheForPrimeOutput(maskFake, outputIDs, buffers, base.ComponentMetaData);

            // Error options are attached to the specs so the context can collect bad rows for
            // routing.
            if (_errorHandlingOptions != null)
                _querySpecs.ErrorHandlingOptions = _errorHandlingOptions;

            _rowIdx = 0;
            bool isDynamicError = false;
            int batch = 0;
            object cnt = null;
            long totalRowsLoaded = 0;

            do
            {
                batch++;

                if (LoggingMode == TelriTor.PowerPack.Common.LoggingMode.Debugging)
                    FireInfo(string.Format("{0} : Read Batch Number #{1}",
                        DateTime.Now.ToStringInvariant(TelriTor.Common.Consts.DateFormat),
                        batch));
                // cnt is passed by reference across calls; a null rows result ends the loop at
                // once.
                var rows = Context.GetRows(_querySpecs, true, ref cnt);

                if (rows == null)
                    break;

                // The count restarts for each batch so the loop test looks only at the latest
                // batch.
                totalRowsLoaded = 0;

                if (LoggingMode == TelriTor.PowerPack.Common.LoggingMode.Debugging)
                    FireInfo(string.Format("{0} : Getting new rows....",
                        DateTime.Now.ToStringInvariant(TelriTor.Common.Consts.DateFormat))
                        );

                foreach (var row in rows)
                {
                    // In raw mode each row is turned into JSON and written by the JsonSource,
                    // which returns the next row index.
                    if (_querySpecs.RawMode)
                    {
                        string jsonValue = string.Empty;
                        if (_querySpecs.JsonColumnOutputMode == TelriTor.Common.Util.JsonColumnOutputMode.RawJosnOut)
                            jsonValue = _jsonConvert.GetJson(row.ToString());
                        else
                            jsonValue = row.ToString();
                        try
                        {
                            _rowIdx = _jsonSource.ProvideDynamicSource(jsonValue, 0);
                        }
                        catch (System.Runtime.InteropServices.COMException compErr)
                        {
                            // Output failures are rethrown with the row index, batch number and
                            // the first 300 characters of the JSON.
                            throw new Exception("Failed to output data to Row# " + _rowIdx + ". Batch #" + batch + ". Inner Error Message = " + TelriTor.PowerPack.Common.SsisHelper.GetErrorForDataFlowComponent(compErr,
                                MyComponentMetaData)?.ToString() + ". " + "JSON : " + TelriTor.Common.CommonUtil.Left(jsonValue, 300), compErr);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Failed to output data to Row# " + _rowIdx + ". Batch #" + batch + ". Inner Error Message = " + ex.Message + ". " + "JSON : " + TelriTor.Common.CommonUtil.Left(jsonValue, 300), ex);
                        }

                        totalRowsLoaded++;
                    }
                    else
                    {
                        totalRowsLoaded = AddOutputRow(totalRowsLoaded, row, ref isDynamicError);
                    }
                }

                // Bad rows collected during the batch go to error output using the first output
                // column's info, then the collection is reset before the next batch.
                if (_errorHandlingOptions != null && _errorHandlingOptions.HasBadRows)
                {
                    foreach (var badRow in _errorHandlingOptions.BadRows)
                    {
                        int indexDummy = 0;
                        HandleErrorForOutput(
                            (ColumnInfoBase)_outColInfos[indexDummy]
                            , indexDummy, badRow.Exception, "", ref isDynamicError, new SsisErrorInfo() { DelayRedirect = false });
                    }
                    _errorHandlingOptions.Reset();
                }

                if (LoggingMode == TelriTor.PowerPack.Common.LoggingMode.Debugging && totalRowsLoaded > 0)
                    FireInfo(string.Format("{0} : {1} rows retrieved. Last row idx={2}",
                        DateTime.Now.ToStringInvariant(TelriTor.Common.Consts.DateFormat),
                        totalRowsLoaded,
                        _rowIdx
                        ));

            } while (totalRowsLoaded != 0 && cnt != null);

            // Both outputs are ended even when no batch returned rows.
            if (Buffer != null)
                Buffer.SetEndOfRowset();

            if (BufferErr != null)
                BufferErr.SetEndOfRowset();
        }

        private void SetConnectionLogger()
        {
            TelriTor.Common.Connectivity.ConnectionPropBag pb = m_connection as ConnectionPropBag;
            if (pb != null)
            {
                if (pb != null) pb.SetLogger(this);
            }
        }

        /// <summary>
        /// Adds one output row and fills each column from the entity property of the same external
        /// name; a missing property writes null.
        /// </summary>
        private long AddOutputRow(long totalRowsLoaded, INoSQLEntity row, ref bool isDynamicError)
        {
            totalRowsLoaded++;

            Buffer.AddRow();
            int colErrorCount = 0;
            ColumnInfoBase colInfo = null;
            SsisErrorInfo ssisErrInfo = new SsisErrorInfo();
            for (int i = 0; i < _outColInfos.Count; i++)
            {
                object val = null;

                try
                {
                    colInfo = (ColumnInfoBase)_outColInfos[i];
                    string propName = colInfo.ExternalColumnName;
                    var n = row[propName];
                    if (n != null)
                    {
                        val = n.ValueForSsis;

                        SsisHelper.SetBufferValue(Buffer, colInfo.BufferColumnIndex, val, colInfo.DataType, null, null, null, false, false, false);
                    }
                    else
                    {
                        SsisHelper.SetBufferValue(Buffer, colInfo.BufferColumnIndex, null, colInfo.DataType, null, null, null, false, false, false);
                    }
                }
                catch (Exception error7)
                {
                    // A failing column is passed to error handling, which returns the updated
                    // error count, and the loop goes on to the next column.
                    colErrorCount = HandleErrorForOutput(
                        colInfo
                        , colErrorCount, error7, val, ref isDynamicError, ssisErrInfo);
                }
            }

            //Redirect row on column level error... This is specific to SDK and requires special attention
            // it only applies to component with Only Error rows with ONLY ONE COLUMN in error rows
            if (colErrorCount > 0)
            {
                // Any column error sends the row to error output and removes it from the main
                // buffer.
                RedirectDelayedErrorRow(ssisErrInfo, true);
                Buffer.RemoveRow();
            }

            // _rowIdx advances even for a removed row.
            _rowIdx++;

            return totalRowsLoaded;
        }

        /// <summary>
        /// Metadata scans skip all records by default for this component.
        /// </summary>
        public TelriTor.Common.Data.MetaDataScanMode GetDefaultScanMode()
        {
            return TelriTor.Common.Data.MetaDataScanMode.SkipAllRecords;
        }
    }
}
