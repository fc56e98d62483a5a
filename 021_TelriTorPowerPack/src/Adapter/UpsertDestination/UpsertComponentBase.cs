using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System.Data;
using System.Collections.Generic;
using TelriTor.Common.Data;
using TelriTor.Common.Data.Loader;
using TelriTor.Common.Util;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.UpsertDestination
{
    // ******************************************** //
    // For easier generic destination base class    //
    // ******************************************** //

    public class UpsertComponentBase : PipelineComponentBase
    {
        /// <summary>
        /// Display name, contact info, description and runtime connection texts are set in the
        /// constructor. ProvideComponentProperties and CreateInterface_Latest pass them on to the
        /// base class helpers.
        /// </summary>
        protected string _displayName;
        protected string _contactInfo;
        protected string _description;
        protected string _runtimeConn;
        protected string _runtimeConnDesc;

        /// <summary>
        /// Backing field for SqlRequest. LoadProperties replaces it with a new UpsertDataRequest on
        /// every call, so anything cached on the old request is lost.
        /// </summary>
        SqlDataRequest sqlRequest;

        /// <summary>
        /// Loader settings built by LoadProperties. The same object is assigned to
        /// sqlReq.UpsertArg, so connections set in AcquireConnections and flags read by the opt*
        /// properties, OutputsOk and PrimeOutput all refer to it.
        /// </summary>
        SqlBulkLoaderArg _arg;

        /// <summary>
        /// Set in PreExecuteAfterCheck by matching output names. PrimeOutput uses their IDs and
        /// EndBatch checks whether they are attached, so both depend on PreExecute having run
        /// first.
        /// </summary>
        IDTSOutput100 outputWrite;
        IDTSOutput100 outputUpdate;
        IDTSOutput100 outputDelete;

        #region Consts

        const string outName_Write = "New Records Output";
        const string outName_Update = "Updated Records Output";
        const string outName_Delete = "Deleted Records Output";

        /// <summary>
        /// Position i holds the output buffer index that EndBatch writes the i-th column value of a
        /// processed row into. Each list is built per output in PreExecuteAfterCheck.
        /// </summary>
        List<int> _inputToOutputWriteBufferIdxLookup;
        List<int> _inputToOutputUpdateBufferIdxLookup;
        List<int> _inputToOutputDeleteBufferIdxLookup;
        /// <summary>
        /// Incremented once per ProcessInput call.
        /// </summary>
        int inputBufferCount = 0;
        /// <summary>
        /// Set when the loader transaction starts in ProcessInput. EndBatch reports the time
        /// elapsed since then.
        /// </summary>
        DateTime dtStart;
        /// <summary>
        /// Incremented when the transaction starts and after each mid-rowset commit, so it is 1
        /// only for the first batch. FlushRows passes tranRunNo == 1 to SaveRecords.
        /// </summary>
        int tranRunNo = 0;

        /// <summary>
        /// Whether each output is attached, recorded in PreExecuteAfterCheck. PostExecute uses them
        /// to decide whether the summary reports the write, update and delete options.
        /// </summary>
        bool outUpdateOk = false;
        bool outWriteOk = false;
        bool outDeleteOk = false;
        /// <summary>
        /// Number of FlushRows calls since the last ResetExecution. ProcessInput and
        /// HandleUpsertedRows use it to tell whether rows are already posted in the current batch.
        /// </summary>
        int _countBatchInTran = 0;

        /// <summary>
        /// Output buffers found in PrimeOutput, only for enabled actions. A null buffer makes
        /// EndBatch skip rows of that action.
        /// </summary>
        PipelineBuffer bufferWrite;
        PipelineBuffer bufferUpdate;
        PipelineBuffer bufferDelete;
        #endregion

        /// <summary>
        /// Property keys and defaults read by LoadProperties through GetProperty.
        /// </summary>
        protected string PROP_TABLENAME = A.a.dc(114042);
        protected string PROP_TABLENAME_DEFAULT = string.Empty;
        protected string PROP_TABLENAME_DESC = A.a.dc(151390);

        protected string PROP_BATCHSIZE = A.a.dc(114061);
        /// <summary>
        /// Fallback passed to GetProperty for the batch size. New components get 0 from
        /// CreateInterfaceV100 instead.
        /// </summary>
        protected int PROP_BATCHSIZE_DEFAULT = 2000;
        protected string PROP_BATCHSIZE_DESC = A.a.dc(151501);

        protected UpsertComponentBase(string className, ComponentType componentType,
          bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, int batchSizeDefault,
          string batchSizeDesc)
          : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform, false)
        {
            _displayName = A.a.dc(212600);
            _contactInfo = A.a.dc(212687);
            _description = A.a.dc(212949);
            _runtimeConn = A.a.dc(213305);
            _runtimeConnDesc = A.a.dc(213332);

            // The outputs are created with SynchronousInputID 0, and EndBatch adds their rows
            // independently of the input buffer.
            HasAsyncOutputs = true;
        }

        /// <summary>
        /// Typed as SqlDataRequest, but LoadProperties always stores an UpsertDataRequest, which
        /// the sqlReq shortcut casts back to.
        /// </summary>
        protected SqlDataRequest SqlRequest { get { return sqlRequest; } set { sqlRequest = value; } }

        #region SsisDesignByVersion

        /// <summary>
        /// Called during package open ot when you click OK/Finish buttons on component settings UI
        /// </summary>
        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();

            // Only the input columns actually selected are used, not every upstream column.
            AlwaysUseAllVirtualInputColumns = false;

            // Must run before the output checks below, because OutputsOk and DeleteAllBulkOutputs
            // read the Insert, Update and Delete flags from _arg.
            LoadProperties();

            if (Consts.SupportExternalMetadata)
            {
                // The default is true, so the input columns are regenerated from the destination
                // metadata whenever this property is missing.
                bool forceRefreshExtCols = SsisHelper.GetPropertyValue<bool>(ComponentMetaData, A.a.dc(201525), true);

                bool ignoreCase = false;

                if (forceRefreshExtCols)
                    GenerateInputColumns(ignoreCase);

                SsisHelper.DeleteCustomProperty(ComponentMetaData, A.a.dc(201525), false); //Ensure External metadata refresh is always done once (during design time after reopen!)
                SsisHelper.DeleteCustomProperty(ComponentMetaData, A.a.dc(201558), false); //Might be used by child components so delete it
            }

            if (!DoNotCreateOutputs)
            {
                // OutputsOk fails when the set of non-error outputs or their column counts differ
                // from the flags and the input. Only then are outputs removed and rebuilt.
                if (!OutputsOk())
                {
                    // With reCreate true, outputs of enabled actions that still exist are reused
                    // by name and have their columns cleared. Outputs of disabled actions are
                    // removed first and are not recreated.
                    DeleteAllBulkOutputs();
                    CreateUpsertOutputs(false, true, _arg.Insert, _arg.Update, _arg.Delete);
                }
            }

            // Refreshes columns on every existing output, even when the outputs were already
            // valid.
            SyncExistingOutputColumns(true);
            _inputInfoLookup = null;
        }

        /// <summary>
        /// Removes only the outputs whose action flag in _arg is off. Outputs of enabled actions
        /// are left for CreateBulkOutput to reuse.
        /// </summary>
        private void DeleteAllBulkOutputs()
        {
            CManagedComponentWrapper newCmd = ComponentMetaData.Instantiate();

            if (!_arg.Insert)
                SsisHelper.DeleteOutput(ComponentMetaData, A.a.dc(112904), false, newCmd);

            if (!_arg.Update)
                SsisHelper.DeleteOutput(ComponentMetaData, A.a.dc(112986), false, newCmd);

            if (!_arg.Delete)
                SsisHelper.DeleteOutput(ComponentMetaData, A.a.dc(112941), false, newCmd);
        }

        /// <summary>
        /// Create inputs and outputs
        /// </summary>
        protected void CreateUpsertOutputs(bool createErr, bool reCreate, bool createInsert = true, bool createUpdate = true, bool createDelete = true)
        {
            // Always false here, so every created output is asynchronous. The column sync step
            // therefore runs whenever reCreate is true.
            bool skipDeleteOutput = false;

            IDTSInput100 input = null;
            // Without an input, input stays null. This is harmless only because the asynchronous
            // branch of CreateBulkOutput never reads input.ID.
            if (ComponentMetaData.InputCollection.Count > 0)
                input = GetInput();

            IDTSOutput100 outPutErr = null;
            IDTSOutput100 outPutWrite = null;
            IDTSOutput100 outPutUpdate = null;
            IDTSOutput100 outPutDelete = null;

            if (createErr)
                outPutErr = CreateErrorOutput(A.a.dc(201611), 0, 0, reCreate);

            if (createInsert)
                outPutWrite = CreateBulkWriteOutput(input, skipDeleteOutput, reCreate);

            if (createUpdate)
                outPutUpdate = CreateBulkUpdateOutput(input, skipDeleteOutput, reCreate);

            if (createDelete)
                outPutDelete = CreateBulkDeleteOutput(input, skipDeleteOutput, reCreate);

            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // &&.
            if (!skipDeleteOutput & reCreate)
                CreateBulkOutputSyncProperties(input, outPutErr, outPutWrite, outPutUpdate, outPutDelete, false);
        }

        private IDTSOutput100 CreateBulkWriteOutput(IDTSInput100 input, bool skipDeleteOutput, bool reCreate = false)
        {
            return CreateBulkOutput(input, skipDeleteOutput, reCreate, A.a.dc(112904));
        }
        private IDTSOutput100 CreateBulkUpdateOutput(IDTSInput100 input, bool skipDeleteOutput, bool reCreate = false)
        {
            return CreateBulkOutput(input, skipDeleteOutput, reCreate, A.a.dc(112986));
        }
        private IDTSOutput100 CreateBulkDeleteOutput(IDTSInput100 input, bool skipDeleteOutput, bool reCreate = false)
        {
            return CreateBulkOutput(input, skipDeleteOutput, reCreate, A.a.dc(112941));
        }

        /// <summary>
        /// With reCreate, an output with the same name is reused with its columns cleared, or
        /// created if it is missing. Without reCreate, a new output is always added, so calling
        /// this twice with the same name produces duplicates.
        /// </summary>
        private IDTSOutput100 CreateBulkOutput(IDTSInput100 input, bool skipDeleteOutput, bool reCreate, string outName)
        {
            IDTSOutput100 output = null;

            if (reCreate)
            {
                output = SsisHelper.GetOutputByName(ComponentMetaData, outName);

                if (output == null)
                {
                    output = ComponentMetaData.OutputCollection.New();
                }
                else
                {
                    // Error outputs are cleared through the helper, while regular outputs drop all
                    // their columns directly.
                    if (output.IsErrorOut)
                        SsisHelper.DeleteOutputColumns(ComponentMetaData, output, null);
                    else
                        output.OutputColumnCollection.RemoveAll();
                }
            }
            else
            {
                output = ComponentMetaData.OutputCollection.New();
            }

            output.Name = outName;
            output.ExternalMetadataColumnCollection.IsUsed = false;

            // The synchronous setting ties the output to the input with exclusion group 1. The
            // default path detaches it, matching HasAsyncOutputs.
            if (skipDeleteOutput)
            {
                output.SynchronousInputID = input.ID;
                output.ExclusionGroup = 1;
            }
            else
            {
                output.SynchronousInputID = 0;
                output.ExclusionGroup = 0;
            }

            return output;
        }

        /// <summary>
        /// Looks up every output by name. Outputs that are missing come back null and are skipped
        /// by CreateBulkOutputSyncProperties.
        /// </summary>
        protected void SyncExistingOutputColumns(bool forceRefresh)
        {
            IDTSInput100 inp = GetInput();
            IDTSOutput100 outErr = GetErrorOutput();
            IDTSOutput100 outputWrite = SsisHelper.GetOutputByName(ComponentMetaData, A.a.dc(112904));
            IDTSOutput100 outputUpdate = SsisHelper.GetOutputByName(ComponentMetaData, A.a.dc(112986));
            IDTSOutput100 outputDelete = SsisHelper.GetOutputByName(ComponentMetaData, A.a.dc(112941));

            CreateBulkOutputSyncProperties(inp, outErr, outputWrite, outputUpdate, outputDelete, forceRefresh);
        }

        private static void CreateBulkOutputSyncProperties(IDTSInput100 input, IDTSOutput100 outErr, IDTSOutput100 outWrite, IDTSOutput100 outUpdate, IDTSOutput100 outDelete, bool forceRefresh = false)
        {
            // The error output is synced with no exclusion set. The write, update and delete
            // outputs share the single empty set created below.
            if (outErr != null)
                SsisHelper.SyncInputMetaWithOutput(outErr, input, null, forceRefresh, true);

            HashSet<string> excludeUpdateList = new HashSet<string>();

            if (outWrite != null)
                SsisHelper.SyncInputMetaWithOutput(outWrite, input, excludeUpdateList, forceRefresh, true);

            if (outUpdate != null)
                SsisHelper.SyncInputMetaWithOutput(outUpdate, input, excludeUpdateList, forceRefresh, true);

            if (outDelete != null)
                SsisHelper.SyncInputMetaWithOutput(outDelete, input, excludeUpdateList, forceRefresh, true);
        }
        #endregion

        /// <summary>
        /// sqlWriter uses as and yields null when the connection is not a writer, which makes
        /// ProcessInput skip starting a transaction. sqlSave and sqlDataConnection cast directly
        /// and throw in that case.
        /// </summary>
        ISqlDataWriter sqlWriter { get { return m_connection as ISqlDataWriter; } }
        ISqlDataWriter sqlSave { get { return (ISqlDataWriter)m_connection; } }
        ISqlDataConnection sqlDataConnection { get { return (ISqlDataConnection)m_connection; } }

        /// <summary>
        /// Shortcuts over _arg and SqlRequest. They throw if LoadProperties has not run yet.
        /// </summary>
        MergeMode optAction { get { return _arg.Action; } }
        bool insertEnabled { get { return _arg.Insert; } }
        bool updateEnabled { get { return _arg.Update; } }
        string destinationTable { get { return _arg.DestinationTableName; } }
        UpsertDataRequest sqlReq { get { return (UpsertDataRequest)SqlRequest; } }

        /// <summary>
        /// Callback for ProvideComponentPropertiesInternal. It adds the error output plus the write
        /// and update outputs without reusing existing ones. The delete output is left out because
        /// Delete defaults to false.
        /// </summary>
        private void CheckOutputTask()
        {
            CreateUpsertOutputs(true, false, true, true, false);
        }

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(_displayName, _description, _contactInfo, CreateInputs, CheckOutputTask, CreateDefaultInterface, CreateInterface_Latest);
        }

        /// <summary>
        /// Declares every custom property with its default. The table name property gets the table
        /// editor as its type converter.
        /// </summary>
        private void CreateInterfaceV100(Action fnsCreateInputs)
        {
            if (fnsCreateInputs != null)
                fnsCreateInputs();

            CreateDefaultProperties();

            CreatePropertySafe(A.a.dc(114042), A.a.dc(201672), "", A.a.dc(201519), true).TypeConverter = TelriTor.PowerPack.Common.SsisHelper.GetTableEditor();

            // A batch size of 0 means no flush occurs mid-rowset, so all rows go in one batch
            // committed at end of rowset.
            CreatePropertySafe(A.a.dc(114061), A.a.dc(201804), 0 /*DEFAULT*/, A.a.dc(201812), true);
            CreatePropertySafe(A.a.dc(202100), A.a.dc(202113), MergeMode.UpsertInsert, A.a.dc(202203), true);
            CreatePropertySafe(A.a.dc(202259), A.a.dc(202284), true, A.a.dc(202351), true);
            CreatePropertySafe(A.a.dc(202480), A.a.dc(202505), true, A.a.dc(202566), true);
            CreatePropertySafe(A.a.dc(202689), A.a.dc(202714), false, A.a.dc(202789), true);

            CreatePropertySafe(A.a.dc(202860), A.a.dc(202899), "", A.a.dc(202951), true);
            CreatePropertySafe(A.a.dc(203293), A.a.dc(203338), string.Empty, A.a.dc(203422), true);
            CreatePropertySafe(A.a.dc(204132), A.a.dc(204167), string.Empty, A.a.dc(204266), true);
            CreatePropertySafe(A.a.dc(204613), A.a.dc(204650), string.Empty, A.a.dc(204748), true);
            // Defaults: duplicates keep the last row, and rows are compared with XXH64.
            CreatePropertySafe(A.a.dc(205138), A.a.dc(205179), DuplicateRemovalMode.KeepLast, A.a.dc(205218), true);
            CreatePropertySafe(A.a.dc(205459), A.a.dc(205492), string.Empty, A.a.dc(205580), true);
            CreatePropertySafe(A.a.dc(206398), A.a.dc(206427), RowCompareMode.XXH64, A.a.dc(206506), true);
            CreatePropertySafe(A.a.dc(206765), A.a.dc(206796), false, A.a.dc(206861), true);
            CreatePropertySafe(A.a.dc(206970), A.a.dc(207009), false, A.a.dc(207041), true);
            CreatePropertySafe(A.a.dc(207181), A.a.dc(207218), string.Empty, A.a.dc(207360), true);
            CreatePropertySafe(A.a.dc(207790), A.a.dc(207835), string.Empty, A.a.dc(207898), true);
            CreatePropertySafe(A.a.dc(208393), A.a.dc(208426), string.Empty, A.a.dc(208843), true);
        }

        private void CreateInterface_Latest()
        {
            CreateRuntimeConnections(true, _runtimeConn, _runtimeConnDesc);
        }

        #region PerformUpgrade

        /// <summary>
        /// Only packages saved with an older component version get the V100 properties added. The
        /// stored version is then stamped as current in every case.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            int currentVersion = GetCurrentVersion();

            if (ComponentMetaData.Version < currentVersion)
            {
                CreateInterfaceV100(null);
            }

            ComponentMetaData.Version = currentVersion;
        }

        #endregion

        #region MySpecific
        /// <summary>
        /// Rebuilds the request and _arg from the current custom properties. It is called again by
        /// ReinitializeMetaData, Validate, PreExecute and, when needed, AcquireConnections, so each
        /// call sees fresh settings.
        /// </summary>
        protected void LoadProperties()
        {
            LoadCommonProperties();

            SqlRequest = new UpsertDataRequest();
            SqlRequest.Logger = this;

            SqlRequest.WriteMode = SqlDataWriteMode.UpsertMerge;
            SqlRequest.IsWrite = true;
            sqlReq.TableName = GetProperty(PROP_TABLENAME, PROP_TABLENAME_DEFAULT, true);
            sqlReq.BatchSize = GetProperty(PROP_BATCHSIZE, PROP_BATCHSIZE_DEFAULT);

            //  ========= BULK COPY SPECIFIC SETTING ========= 

            _arg = new SqlBulkLoaderArg();

            // The engine type comes from runtime connection 0's connection manager. It decides
            // which writer connection AcquireConnections builds.
            var cm = SsisHelper.GetConnectionManagerFromRuntimeConnection(0, ComponentMetaData);
            _arg.DbEngineType = SsisHelper.GetDBEngineType(cm.CreationName);
            _arg.RowCompareMode = GetProperty<RowCompareMode>(A.a.dc(206398), RowCompareMode.XXH64);
            _arg.EnableLastUpdatedOn = GetProperty(A.a.dc(206970), false);
            _arg.EnableColumnCreatedOn = GetProperty(A.a.dc(206765), false);
            // The column names for the last-updated and created timestamps are read only when
            // their enable flags are on. Otherwise they stay at _arg's default.
            if (GetProperty(A.a.dc(206970), false))
                _arg.ColumnLastUpdatedOn = GetProperty<string>(A.a.dc(207790), "");
            if (GetProperty(A.a.dc(206765), false))
                _arg.ColumnCreatedOn = GetProperty<string>(A.a.dc(207181), "");
            _arg.CustomTableHints = GetProperty<string>(A.a.dc(208393), "");
            _arg.DestinationTableName = sqlReq.TableName;
            _arg.KeyColumns = GetKeyColumns();
            _arg.Logger = this;
            // Identity values are kept whenever at least one mapped external column is marked as
            // identity.
            _arg.KeepIdentity = GetIdentityColumns().Count > 0;
            _arg.Action = GetProperty<MergeMode>(A.a.dc(202100), MergeMode.UpsertInsert);
            _arg.Insert = GetProperty(A.a.dc(202259), true);
            _arg.Update = GetProperty(A.a.dc(202480), true);
            _arg.Delete = GetProperty(A.a.dc(202689), false);

            // A non-empty custom temp table name switches UseCustomTempTable on. An empty name
            // leaves the loader to choose its own.
            string customTempTableName = GetProperty(A.a.dc(202860), "", true);
            _arg.UseCustomTempTable = !string.IsNullOrEmpty(customTempTableName);
            _arg.TempTableName = customTempTableName;
            _arg.SetColumns(SsisHelper.GetInputExternalColumns(ComponentMetaData, true).Cast<DbColumnInfo>().ToList());
            _arg.TempPostExecuteCommand = GetProperty(A.a.dc(203293), "", true);
            _arg.PreExecuteCommand = GetProperty(A.a.dc(204132), "", true);
            _arg.PostExecuteCommand = GetProperty(A.a.dc(204613), "", true);
            _arg.DuplicateRemovalMode = GetProperty<DuplicateRemovalMode>(A.a.dc(205138), DuplicateRemovalMode.KeepLast);
            _arg.DuplicateOrderBy = GetProperty<string>(A.a.dc(205459), "");

            // Only the pre- and post-execute commands get placeholder replacement here. The
            // temp-table post command is stored as read.
            _arg.PreExecuteCommand = ReplaceCustomPlaceholder(_arg.PreExecuteCommand, _arg);
            _arg.PostExecuteCommand = ReplaceCustomPlaceholder(_arg.PostExecuteCommand, _arg);

            // BatchSize 0 also makes ProcessInput treat the final EndBatch as the last batch.
            if (_arg.Action == MergeMode.UpsertMerge && _arg.Delete)
                sqlReq.BatchSize = 0; //Because Upsert Delete works only in single batch

            sqlReq.UpsertArg = _arg;
        }

        string ReplaceCustomPlaceholder(string commandText, SqlBulkLoaderArg arg)
        {
            return arg.ReplaceSpecialPlaceholder(commandText);
        }

        /// <summary>
        /// Collects the external names of mapped columns whose external metadata has the key flag
        /// set true. Columns without external metadata are skipped. The list becomes
        /// _arg.KeyColumns, which Validate requires to be non-empty.
        /// </summary>
        private List<string> GetKeyColumns()
        {
            var superList = GetInputColInfos(true, false);

            var keyCols = new List<string>();

            if (superList != null)
                foreach (var ci in superList)
                {
                    var extInfo = ci.ExternalColumn;
                    if (extInfo != null)
                    {
                        if (extInfo.Properties.ContainsKey(A.a.dc(135951)) && (bool)extInfo.Properties[A.a.dc(135951)].Value) //IsKey
                        {
                            keyCols.Add(ci.ExternalColumnName);
                        }
                    }
                }

            return keyCols;
        }
        /// <summary>
        /// Same scan as GetKeyColumns, but for the identity flag. It returns the column info
        /// objects, and LoadProperties only uses their count.
        /// </summary>
        private List<IColumnInfo> GetIdentityColumns()
        {
            var superList = GetInputColInfos(true, false);

            var keyCols = new List<IColumnInfo>();

            if (superList != null)
                foreach (var ci in superList)
                {
                    var extInfo = ci.ExternalColumn;
                    if (extInfo != null)
                    {
                        if (extInfo.Properties.ContainsKey(A.a.dc(136029)) && (bool)extInfo.Properties[A.a.dc(136029)].Value) //IsIdentity
                        {
                            keyCols.Add(ci.ExternalColumn);
                        }
                    }
                }

            return keyCols;
        }

        #endregion

        #region PreExecuteAndPostExecute

        #region AcquireConnections
        /// <summary>
        /// Does nothing if the connection fails validation. Otherwise it fills the writer and raw
        /// connections on the loader argument and wraps that argument in a BulkLoaderConnection as
        /// m_connection.
        /// </summary>
        public override void AcquireConnections(object transaction)
        {
            if (!ValidateConnection()) return;

            var cm = SsisHelper.GetConnectionManagerFromRuntimeConnection(0, ComponentMetaData);
            TelriTor.Common.Connectivity.ISupportConnect temp;
            // temp receives the connectivity object behind the connection manager, which may or
            // may not be an ISqlDataConnection.
            IDbConnection sqlCon = GetDBConnectionFromSsisConnectionMgr(cm, out temp);

            if (sqlReq == null)
                LoadProperties();
            if (sqlReq != null) //Can be null at times example Validate method called before PreExceute
            {
                sqlReq.UpsertArg.WriterConnection = temp as ISqlDataConnection;
                sqlReq.UpsertArg.Connection = sqlCon;

                // When the connection manager did not supply a writer, one is created per engine
                // around the raw connection. For any other engine type WriterConnection can remain
                // null.
                if (sqlReq.UpsertArg.DbEngineType == DbEngineType.PostgreSql)
                {
                    if (sqlReq.UpsertArg.WriterConnection == null)
                        sqlReq.UpsertArg.WriterConnection = new TelriTor.PostgreSql.PostgreSqlConnection() { Inner = sqlCon };
                }
                else if (sqlReq.UpsertArg.DbEngineType == DbEngineType.Redshift)
                {
                    if (sqlReq.UpsertArg.WriterConnection == null)
                        sqlReq.UpsertArg.WriterConnection = new TelriTor.AWS.Redshift.RedshiftConnection() { Inner = sqlCon };
                }
                else if (sqlReq.UpsertArg.DbEngineType == DbEngineType.SqlServer)
                {
                    if (sqlReq.UpsertArg.WriterConnection == null)
                        sqlReq.UpsertArg.WriterConnection = new BulkLoaderConnection(sqlReq.UpsertArg) { Inner = sqlCon };
                }

                // A new BulkLoaderConnection is made on each call. sqlWriter and sqlSave in
                // ProcessInput and FlushRows act through it.
                m_connection = new BulkLoaderConnection(sqlReq.UpsertArg);
            }
        }

        #endregion

        /// <summary>
        /// Reads the keys gathered by GetKeyColumns through the request's argument. Validate
        /// depends on this.
        /// </summary>
        IList<string> GetUpsertKeyColumns() //Must have keys
        {
            return ((SqlBulkLoaderArg)sqlReq.UpsertArg).KeyColumns;
        }

        #region PreExecute

        /// <summary>
        /// Creates the output for new rows as synchronous with exclusion group 1. The updated and
        /// deleted variants below leave the synchronous settings untouched.
        /// </summary>
        protected void CreateOutputForNew(IDTSInput100 input)
        {
            IDTSOutput100 output = ComponentMetaData.OutputCollection.New();
            output.Name = A.a.dc(112904);
            output.ExternalMetadataColumnCollection.IsUsed = false;
            output.SynchronousInputID = input.ID;
            output.ExclusionGroup = 1;
        }
        protected void CreateOutputForUpdated(IDTSInput100 input)
        {
            IDTSOutput100 output = ComponentMetaData.OutputCollection.New();
            output.Name = A.a.dc(112986);
            output.ExternalMetadataColumnCollection.IsUsed = false;
        }

        protected void CreateOutputForDeleted(IDTSInput100 input)
        {
            IDTSOutput100 output = ComponentMetaData.OutputCollection.New();
            output.Name = A.a.dc(112941);
            output.ExternalMetadataColumnCollection.IsUsed = false;
        }

        #endregion

        #region PostExecute

        public override void PostExecute()
        {
            base.PostExecute();

            // The summary reports the configured write, update and delete options only when
            // outputs are allowed and at least one of them was attached. Otherwise it reports
            // none.
            if (DoNotCreateOutputs)
                LogSummary(IsDestination, false, false, false, A.a.dc(115119), null, null);
            else if (outWriteOk || outDeleteOk || outUpdateOk)
                LogSummary(IsDestination, optWrite, optUpdate, optDelete, A.a.dc(115119), null, null);
            else
                LogSummary(IsDestination, false, false, false, A.a.dc(115119), null, null);

            CleanUpLicenseObjects();
        }

        /// <summary>
        /// Disposes the bulk loader held in the request's transaction, if one was started.
        /// </summary>
        private void CleanUpLicenseObjects()
        {
            IBulkLoader loader = Loader;
            if (loader != null)
                ((IDisposable)loader).Dispose();
        }

        #region PreExecute
        public override void PreExecute()
        {
            // Runs the license check before any preparation.
            CheckLicenseDts(false, GetLicenseTypes(TelriTor.Common.LicenseType.None, TelriTor.Common.LicenseType.All, TelriTor.Common.LicenseType.None, A.d.aat), TelriTor.Common.LicenseType.None, false);
            PreExecuteAfterCheck();
        }

        private void PreExecuteAfterCheck()
        {
            // The order matters. Properties and data are reset before the columns are loaded, and
            // the lookups below depend on the loaded column info.
            base.PreExecute();

            LoadProperties();
            ResetData();

            LoadInputOutputColumns(false, null, null);

            IDTSInput100 input = GetInput();

            // Each output gets a fresh lookup chosen by its name or by the error flag. Outputs
            // with other names are ignored.
            foreach (IDTSOutput100 output in ComponentMetaData.OutputCollection)
            {
                if (output.IsErrorOut)
                {
                    _inputToErrRowsOutputBufferIdxLookup = new List<int>();
                    CreateBuffIdxLookupForOutput(input, output, _inputToErrRowsOutputBufferIdxLookup);
                }
                else if (output.Name == A.a.dc(112904))
                {
                    _inputToOutputWriteBufferIdxLookup = new List<int>();
                    CreateBuffIdxLookupForOutput(input, output, _inputToOutputWriteBufferIdxLookup);
                    outputWrite = output;
                }
                else if (output.Name == A.a.dc(112986))
                {
                    _inputToOutputUpdateBufferIdxLookup = new List<int>();
                    CreateBuffIdxLookupForOutput(input, output, _inputToOutputUpdateBufferIdxLookup);
                    outputUpdate = output;
                }
                else if (output.Name == A.a.dc(112941))
                {
                    _inputToOutputDeleteBufferIdxLookup = new List<int>();
                    CreateBuffIdxLookupForOutput(input, output, _inputToOutputDeleteBufferIdxLookup);
                    outputDelete = output;
                }
            }

            // Each flag stays false when its output does not exist.
            if (outputUpdate != null)
            {
                outUpdateOk = outputUpdate.IsAttached;
            }
            if (outputWrite != null)
            {
                outWriteOk = outputWrite.IsAttached;
            }
            if (outputDelete != null)
            {
                outDeleteOk = outputDelete.IsAttached;
            }
        }

        #endregion

        /// <summary>
        /// The loader is the transaction object that sqlWriter.TransactionStart stored on the
        /// request. It is null before LoadProperties, and EndBatch and ResetExecution assume it is
        /// set.
        /// </summary>
        IBulkLoader Loader
        {
            get
            {
                if (SqlRequest == null)
                    return null;
                else
                    return (IBulkLoader)SqlRequest.Transaction;
            }
        }
        #endregion

        #endregion

        #region PrimeInput

        #region ProcessInput
        /// <summary>
        /// Starts the loader transaction on the first buffer and turns each row into a Record. It
        /// flushes and commits every BatchSize rows counted across buffers, flushes leftovers at
        /// the end of each buffer, and at end of rowset commits and emits the processed rows
        /// through EndBatch.
        /// </summary>
        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {
            inputBufferCount++;

            PreCacheForPrimeInput(inputID, buffer);

            //Begin Tran
            if (SqlRequest.Transaction == null)
            {
                // A transaction is started only when the connection implements ISqlDataWriter.
                // tranRunNo becomes 1 for the first batch.
                dtStart = DateTime.Now;

                if (sqlWriter != null)
                {
                    tranRunNo++;
                    SqlRequest.Transaction = sqlWriter.TransactionStart(SqlRequest);
                }
            }

            while (buffer.NextRow())
            {
                try
                {
                    // The Record holds this list, so adding to _record.Values fills the record in
                    // FirstInputColInfos order.
                    List<object> values = new List<object>();

                    var _record = new Record(FirstInputColInfos, values);

                    foreach (ColumnInfoBase col in FirstInputColInfos)
                    {
                        // Values are read through the cached Buffer set by PreCacheForPrimeInput,
                        // at each column's buffer index.
                        object val = SsisHelper.GetValueFromBuffer(col.DataType, col.BufferColumnIndex, Buffer, false);
                        _record.Values.Add(val);
                    }

                    _rows.Add(_record);

                    _rowIdx++;

                    // At debug log level, progress is reported every 20000 rows.
                    if (LogLevel >= TelriTor.Common.LogDetailLevel.Debug && _rowIdx % 20000 == 0)
                    {
                        FireInfo(A.a.dc(151234) + _rowIdx);
                    }

                    //Note : _rowIdx is used to flush so that batch mode does not depend on input buffer row count
                    if (sqlReq.BatchSize > 0 && _rowIdx % sqlReq.BatchSize == 0)
                    {
                        // FlushRows posts the collected rows, then EndBatch(false, true) commits
                        // through JobEnd, emits the rows, and ResetExecution starts a new batch
                        // with the counter at 0.
                        FlushRows();
                        //commit as we go
                        EndBatch(false, true);
                        tranRunNo++;
                    }
                }
                catch (Exception e)
                {
                    // A failed row or batch sends posted and in-memory rows to the error handling,
                    // then starts a new loader batch so later rows go into a fresh one.
                    HandleUpsertedRows(e);
                    ResetExecution();
                }
            }

            // Rows left at the end of this buffer are posted now but not committed, so
            // _countBatchInTran rises and the batch stays open across buffers.
            if (_rows.Count > 0)
            {
                try
                {
                    FlushRows();
                }
                catch (Exception e)
                {
                    HandleUpsertedRows(e);
                }
            }

            if (buffer.EndOfRowset)
            {
                // Example with BatchSize 2000 and 5000 rows: commits happen at rows 2000 and 4000,
                // the last 1000 rows are flushed so the count is 1, and JobEnd runs. With exactly
                // 4000 rows the count is 0 after the last reset, so only the end-of-rowset marks
                // are set.
                bool isLastBatch = sqlReq.BatchSize == 0 || _countBatchInTran > 0;

                try
                {
                    EndBatch(true, isLastBatch);
                }
                catch (Exception exBulk)
                {
                    bool isDebug = false;

                    // A match only counts when the text is found after the first character of the
                    // message.
                    if (exBulk.Message.IndexOf(A.a.dc(209238), StringComparison.OrdinalIgnoreCase) > 0)
                    {
                        isDebug = true;
                    }

                    try
                    {
                        HandleUpsertedRows(exBulk);
                    }
                    catch (Exception)
                    {
                        if (isDebug)
                        {
                            throw new Exception(A.a.dc(209333) + exBulk.Message);
                        }

                        // Reached only when error handling itself fails. The original bulk error
                        // is rethrown, prefixed with an extra message if it matched the check
                        // above.
                        throw exBulk;
                    }

                    // After the error has been handled, the outputs still need their end-of-rowset
                    // marks, because EndBatch did not reach them.
                    SetEndOfRowsets();
                }
            }
        }

        /// <summary>
        /// Rows already posted to the temp table are read back when no rows are held in memory or
        /// when at least one flush happened in this batch. Rows still in memory are then
        /// redirected, and the memory list is always emptied.
        /// </summary>
        private void HandleUpsertedRows(Exception ex)
        {
            if (_rows.Count == 0 || _countBatchInTran >= 1)
                HandleAllPostedRows(ex);

            if (_rows.Count > 0)
                RedirectMemoryRows(ex);
            _rows.Clear();
        }

        /// <summary>
        /// Reads every row of the loader's temp table and builds a Record from the first
        /// FirstInputColInfos.Count columns. Each row is wrapped with the original error and passed
        /// to HandleDestError using the error output's buffer index lookup.
        /// </summary>
        private void HandleAllPostedRows(Exception handleError)
        {
            BulkLoaderArgBase bulkLoadArg = Loader.Arg;

            IDataReader r = null;

            // The query text is a format string filled with the temp table name from the loader
            // argument, run on the loader's raw connection.
            r = TelriTor.Common.DataHelper.ExecuteReader(Loader.Arg.Connection, string.Format(A.a.dc(209981), bulkLoadArg.TempTableName), false, -1, false);

            try
            {
                while (r.Read())
                {
                    List<object> values = new List<object>();
                    Record record;
                    PipelineException pipeLineEx;
                    bool blnDirectToOut;
                    for (int i = 0; i < FirstInputColInfos.Count; i++)
                    {
                        values.Add(r[i]);
                    }
                    record = new Record(FirstInputColInfos, values);
                    pipeLineEx = new PipelineException(handleError.Message, record, handleError);
                    pipeLineEx.BufferIndexLookup = _inputToErrRowsOutputBufferIdxLookup;
                    blnDirectToOut = false;
                    HandleDestError(0, pipeLineEx, ref blnDirectToOut, false);
                }
            }
            finally
            {
                if (r != null) r.Close();
            }
        }

        /// <summary>
        /// When isLastBatch is set, it commits the loader job and copies each returned row into the
        /// output buffer matching its action, counting inserts, updates and deletes. It then either
        /// marks end of rowset on all outputs or starts a new batch.
        /// </summary>
        void EndBatch(bool endOfRowset, bool isLastBatch = true)
        {
            SqlBulkLoaderArg loaderArg = Loader.Arg;

            // Tells the loader whether any of the three data outputs is attached.
            loaderArg.OutputProcessed = (outputWrite != null && outputWrite.IsAttached) || (outputUpdate != null && outputUpdate.IsAttached) || (outputDelete != null && outputDelete.IsAttached);

            IDataReader r = null;
            SqlDataWriteMode mode;

            // When isLastBatch is false, r stays null, so no commit happens and no rows are
            // emitted. Only the end-of-rowset or reset step runs.
            if (isLastBatch)
            {
                FireInfo(string.Format(A.a.dc(210016), tranRunNo, _rowIdx, DateTime.Now - dtStart), true);
                DateTime dtEnd = DateTime.Now;

                r = Loader.JobEnd(); //Commits the job and returns the processed rows with their action
                FireInfo(string.Format(A.a.dc(210127), tranRunNo, _rowIdx, DateTime.Now - dtEnd), true);
            }
            if (r != null)
            {
                try
                {
                    while (r.Read())
                    {
                        // Column 0 of each returned row holds the action text. An unknown action
                        // throws.
                        string action = r[0].ToString();

                        PipelineBuffer buff = null;
                        List<int> buffIdxLookup = null;
                        if (action == A.a.dc(210240))
                        {
                            _inserted++;
                            buff = bufferWrite;
                            buffIdxLookup = _inputToOutputWriteBufferIdxLookup;
                            mode = SqlDataWriteMode.Insert;
                        }
                        else if (action == A.a.dc(210253))
                        {
                            _updated++;
                            buff = bufferUpdate;
                            buffIdxLookup = _inputToOutputUpdateBufferIdxLookup;
                            mode = SqlDataWriteMode.Update;
                        }
                        else if (action == A.a.dc(210266))
                        {
                            _deleted++;
                            buff = bufferDelete;
                            buffIdxLookup = _inputToOutputDeleteBufferIdxLookup;
                            mode = SqlDataWriteMode.Delete;
                        }
                        else
                        {
                            throw new Exception(A.a.dc(210279) + action);
                        }

                        // The counter has already been incremented, but rows of an action whose
                        // output buffer was not found in PrimeOutput are skipped.
                        if (buff == null)
                            continue;
                        buff.AddRow();

                        int colCount = buffIdxLookup.Count;
                        Exception lastError = null;
                        IColumnInfo errorCol = null;
                        object errorValue = null;

                        for (int i = 0; i < colCount; i++)
                        {
                            object mVal = null;
                            try
                            {
                                int buffIdx = buffIdxLookup[i];
                                // colCount is passed as the column count of one side of the row,
                                // so GetMappedItem can find where the delete values begin.
                                mVal = GetMappedItem(r, i, mode, colCount);
                                try
                                {
                                    buff[buffIdx] = mVal;
                                }
                                catch (Exception)
                                {
                                    // When direct assignment fails, the value is converted to the
                                    // DTS type of the matching input column and set through the
                                    // helper.
                                    SsisHelper.SetBufferValue(buff, buffIdx, mVal, SsisHelper.ToDtsType(FirstInputColInfos[i].DataTypeBase), null, null, null, false, false, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                lastError = ex;
                                errorCol = FirstInputColInfos[i];
                                errorValue = mVal;
                            }
                        }

                        // Only the last column error of a row is kept. Only a
                        // DoesNotFitBufferException is rethrown, as a BufferException naming the
                        // column, its type and length, and the value's length and type.
                        if (lastError != null && lastError is DoesNotFitBufferException)
                        {
                            throw new TelriTor.Common.BufferException(string.Format(A.a.dc(210316), errorCol.Name, errorCol.DataTypeBase, errorCol.Length, errorValue.ToString().Length, errorValue.GetType().Name), errorCol, lastError);
                        }
                    }
                }
                finally
                {
                    // Errors while closing the reader are swallowed, so they cannot replace an
                    // exception already in flight.
                    try
                    {
                        r.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Mid-rowset commits start a new loader batch. The final call instead closes every
            // output, including the error output.
            if (endOfRowset)
            {
                SetEndOfRowsets();
            }
            else
            {
                ResetExecution();
            }
        }

        void SetEndOfRowsets()
        {
            if (bufferWrite != null)
                bufferWrite.SetEndOfRowset();
            if (bufferUpdate != null)
                bufferUpdate.SetEndOfRowset();
            if (bufferDelete != null)
                bufferDelete.SetEndOfRowset();
            if (BufferErr != null)
                BufferErr.SetEndOfRowset();
        }

        /// <summary>
        /// Starts a new loader batch and resets the flush counter, so HandleUpsertedRows and the
        /// end-of-rowset check treat the next rows as a fresh batch.
        /// </summary>
        void ResetExecution()
        {
            Loader.StartNewBatch();
            _countBatchInTran = 0;
        }

        /// <summary>
        /// Column 0 is the action, and insert and update values start at 1. Delete values follow a
        /// full block of totalJobRows columns. With 3 columns, insert and update read r[1..3] and
        /// delete reads r[4..6].
        /// </summary>
        private object GetMappedItem(IDataReader r, int colNo, SqlDataWriteMode mode, int totalJobRows)
        {
            switch (mode)
            {
                case SqlDataWriteMode.Insert:
                case SqlDataWriteMode.Update:
                    return r[1 + colNo];
                case SqlDataWriteMode.Delete:
                    return r[1 + totalJobRows + colNo];
                default:
                    throw new Exception(A.a.dc(210512) + mode.ToString());
            }
        }

        /// <summary>
        /// Passes the rows held in memory to the request and saves them through the connection.
        /// ToList forces the returned sequence to be fully enumerated. Emptying _rows and counting
        /// the flush mark them as posted.
        /// </summary>
        private void FlushRows()
        {
            if (_rows.Count <= 0)
                return;

            sqlReq.SetRecords(_rows, null);

            ((ISqlDataSave)sqlSave).SaveRecords(sqlReq, tranRunNo == 1).ToList();
            _rows.Clear();
            _countBatchInTran++;
        }

        #endregion

        #region PrimeOutput

        /// <summary>
        /// The error buffer is always looked up. The data buffers are looked up only for actions
        /// enabled in _arg, using the output objects set in PreExecuteAfterCheck.
        /// </summary>
        public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
            PreCacheForPrimeOutput(outputs, outputIDs, buffers, ComponentMetaData);

            ErrorOutputID = GetErrorOutput().ID;
            BufferErr = FindBuffer(ErrorOutputID, outputIDs, buffers);

            if (_arg.Insert)
                bufferWrite = FindBuffer(outputWrite.ID, outputIDs, buffers);
            if (_arg.Update)
                bufferUpdate = FindBuffer(outputUpdate.ID, outputIDs, buffers);
            if (_arg.Delete)
                bufferDelete = FindBuffer(outputDelete.ID, outputIDs, buffers);
        }

        #endregion

        /// <summary>
        /// Resets the base state and then the transaction preferences.
        /// </summary>
        protected override void ResetData()
        {
            base.ResetData();
            ResetTransactionPreferences();
        }

        private void ResetTransactionPreferences()
        {
        }
        #endregion

        #region Metadata

        /// <summary>
        /// Runs only with a valid connection. It opens the connection, reads the destination
        /// table's column metadata through the request, fills the input's columns, and releases the
        /// connection again.
        /// </summary>
        protected void GenerateInputColumns(bool ignoreCase = false)
        {
            if (IsValidConnectionAssigned())
            {
                AcquireConnections(null);

                var extCols = sqlDataConnection.GetMetaData(SqlRequest);

                SsisHelper.PopulateInputColumns(GetInput(), extCols, false, true, false, ignoreCase);

                ReleaseConnections();
            }
        }
        #endregion

        #region Validate

        /// <summary>
        /// Called before package execute, You can also call this function by pressing F7 button during design mode
        /// </summary>
        public override DTSValidationStatus Validate()
        {
            // Properties are reloaded first so the checks below use the current settings.
            // Validation stops at the first failure, in the order base, table name, input columns,
            // keys, actions, metadata, outputs, placeholders, columns, then engine and
            // timestamp-column rules.
            LoadProperties();

            UpsertDataRequest sqlBulkReq = SqlRequest as UpsertDataRequest;

            var errorCode = base.Validate();

            if (errorCode != DTSValidationStatus.VS_ISVALID)
                return errorCode;

            var inInfo = GetInput();

            if (string.IsNullOrEmpty(sqlReq.TableName))
            {
                FireError(A.a.dc(115268));
                return DTSValidationStatus.VS_ISBROKEN;
            }

            if (inInfo.InputColumnCollection.Count <= 0)
            {
                FireError(A.a.dc(151265)); //Input column collection
                return DTSValidationStatus.VS_ISBROKEN;
            }

            IList<string> keys = GetUpsertKeyColumns();
            if (keys == null || keys.Count == 0)
            {
                FireError(A.a.dc(210561));
                return DTSValidationStatus.VS_ISBROKEN;
            }

            // In UpsertInsert mode at least one of insert and update must be enabled.
            if (optAction == MergeMode.UpsertInsert)
                if (!updateEnabled && !insertEnabled)
                {
                    FireError(A.a.dc(210711));
                    return DTSValidationStatus.VS_ISBROKEN;
                }

            // Missing external columns ask the designer for new metadata rather than reporting the
            // component as broken.
            if (SupportExternalMetadata)
            {
                if (inInfo.ExternalMetadataColumnCollection.Count <= 0)
                {
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                }
            }

            // The outputs must match the Insert, Update and Delete flags and the input column
            // count. ReinitializeMetaData rebuilds them.
            if (!OutputsOk())
            {
                FireError(A.a.dc(210830));
                return DTSValidationStatus.VS_ISBROKEN;
            }

            string tableName = GetProperty<string>(A.a.dc(114042), "");
            if (!ValidatePlaceHolders(tableName, A.a.dc(114042), false))
                return DTSValidationStatus.VS_ISBROKEN;

            string preEx = GetProperty<string>(A.a.dc(204132), "");
            if (!ValidatePlaceHolders(preEx, A.a.dc(204132), false))
                return DTSValidationStatus.VS_ISBROKEN;

            string postEx = GetProperty<string>(A.a.dc(204613), "");
            if (!ValidatePlaceHolders(postEx, A.a.dc(204613), false))
                return DTSValidationStatus.VS_ISBROKEN;

            string tempPostEx = GetProperty<string>(A.a.dc(203293), "");
            if (!ValidatePlaceHolders(tempPostEx, A.a.dc(203293), false))
                return DTSValidationStatus.VS_ISBROKEN;

            if (!ComponentMetaData.AreInputColumnsValid)
            {
                return DTSValidationStatus.VS_ISBROKEN;
            }

            if (sqlBulkReq != null)
            {
                // For PostgreSql and Redshift, attaching any data output or the error output makes
                // the component broken.
                if (sqlBulkReq.UpsertArg.DbEngineType == DbEngineType.PostgreSql || sqlBulkReq.UpsertArg.DbEngineType == DbEngineType.Redshift)
                {
                    Dictionary<string, IDTSOutput100> opsOut = GetBulkInsertOutputsCol(ComponentMetaData);
                    IDTSOutput100 outputError = GetErrorOutput();

                    if ((opsOut.ContainsKey(A.a.dc(112904)) && opsOut[A.a.dc(112904)].IsAttached) ||
                        (opsOut.ContainsKey(A.a.dc(112986)) && opsOut[A.a.dc(112986)].IsAttached) ||
                        (opsOut.ContainsKey(A.a.dc(112941)) && opsOut[A.a.dc(112941)].IsAttached) ||
                        (outputError != null && outputError.IsAttached))
                    {
                        FireError(A.a.dc(211020) + sqlBulkReq.UpsertArg.DbEngineType.ToString() + A.a.dc(211045));

                        return DTSValidationStatus.VS_ISBROKEN;
                    }
                }

                if (_arg != null)
                {
                    // The created-on column is checked only when writes are active. An empty name
                    // only warns when the feature is enabled. A non-empty name must be among the
                    // external column names, compared exactly.
                    if (optWrite)
                    {
                        if (_arg.EnableColumnCreatedOn)
                        {
                            if (string.IsNullOrEmpty(_arg.ColumnCreatedOn))
                            {
                                FireWarning(A.a.dc(211441));
                            }
                        }

                        if (!CryptUtil.IsNullOrEmpty(_arg.ColumnCreatedOn))
                        {
                            List<string> extFlds = SsisHelper.GetInputExternalColumns(ComponentMetaData, false).Select(o => o.Name).ToList();

                            if (!extFlds.Contains(_arg.ColumnCreatedOn))
                            {
                                FireError(A.a.dc(211747) + _arg.ColumnCreatedOn + A.a.dc(211762));

                                return DTSValidationStatus.VS_ISBROKEN;
                            }
                        }
                    }
                }

                if (_arg != null)
                {
                    // The same rule as for the created-on column, applied to the last-updated
                    // column when updates are active.
                    if (optUpdate)
                    {
                        if (_arg.EnableLastUpdatedOn)
                        {
                            if (string.IsNullOrEmpty(_arg.ColumnLastUpdatedOn))
                            {
                                FireWarning(A.a.dc(212022));
                            }
                        }

                        if (!CryptUtil.IsNullOrEmpty(_arg.ColumnLastUpdatedOn))
                        {
                            List<string> extFlds = SsisHelper.GetInputExternalColumns(ComponentMetaData, false).Select(o => o.Name).ToList();

                            if (!extFlds.Contains(_arg.ColumnLastUpdatedOn))
                            {
                                FireError(A.a.dc(211747) + _arg.ColumnLastUpdatedOn + A.a.dc(212332));

                                return DTSValidationStatus.VS_ISBROKEN;
                            }
                        }
                    }
                }
            }
            // Runs last. By this point errorCode is VS_ISVALID, so truncation checks can only
            // report, not change, the returned status.
            ValidateForDestinationColumnTruncate();

            return errorCode;
        }

        #endregion

        #region PreCalcValues

        /// <summary>
        /// Insert and update follow their flags in UpsertMerge and UpsertInsert modes and are false
        /// in any other mode. Delete is true in UpsertDelete mode, or in UpsertMerge with Delete
        /// set. For example, UpsertDelete yields false, false and true.
        /// </summary>
        bool optWrite
        {
            get
            {
                if (_arg.Action == MergeMode.UpsertMerge || _arg.Action == MergeMode.UpsertInsert)
                    return _arg.Insert;
                return false;
            }
        }
        bool optUpdate
        {
            get
            {
                if (_arg.Action == MergeMode.UpsertMerge || _arg.Action == MergeMode.UpsertInsert)
                    return _arg.Update;
                return false;
            }
        }
        bool optDelete
        {
            get
            {
                if (_arg.Action == MergeMode.UpsertMerge && _arg.Delete)
                    return true;
                return _arg.Action == MergeMode.UpsertDelete;
            }
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// When outputs must not be created, the result is true only if no data outputs exist.
        /// Otherwise each flag must match the presence of its named output, and every data output
        /// needs the input's column count. For example, a 5-column input with Insert and Update on
        /// needs write and update outputs of 5 columns each and no delete output.
        /// </summary>
        public static bool OutputsOk(IDTSComponentMetaData100 meta, SqlBulkLoaderArg _arg, bool doNotCreateOut)
        {
            Dictionary<string, IDTSOutput100> outCol = GetBulkInsertOutputsCol(meta);

            if (doNotCreateOut && outCol.Count > 0)
                return false;
            if (doNotCreateOut && outCol.Count == 0)
                return true;

            bool outputsOk = _arg.Insert == outCol.ContainsKey(A.a.dc(112904)) && _arg.Update == outCol.ContainsKey(A.a.dc(112986)) && _arg.Delete == outCol.ContainsKey(A.a.dc(112941));

            if (outputsOk)
            {
                // Assumes the first input exists. Every non-error output found, including one with
                // an unrelated name, must have the same column count.
                var inputColCount = meta.InputCollection[0].InputColumnCollection.Count;
                foreach (IDTSOutput100 out1 in outCol.Values)
                {
                    var outColCount = out1.OutputColumnCollection.Count;
                    if (outColCount == 0)
                    {
                        outputsOk = false;
                        break;
                    }

                    if (out1.IsErrorOut)
                    {
                        if (outColCount - 2 < inputColCount) //Min 2 extra columns for errorRow + ErrorMessage
                        {
                            outputsOk = false;
                            break;
                        }
                    }
                    else
                    {
                        if (outColCount != inputColCount)
                        {
                            outputsOk = false;
                            break;
                        }
                    }
                }
            }

            return outputsOk;
        }

        /// <summary>
        /// Maps each non-error output by name. Two outputs with the same name make Dictionary.Add
        /// throw.
        /// </summary>
        static Dictionary<string, IDTSOutput100> GetBulkInsertOutputsCol(IDTSComponentMetaData100 cmd)
        {
            Dictionary<string, IDTSOutput100> outCol = new Dictionary<string, IDTSOutput100>();

            foreach (IDTSOutput100 out1 in cmd.OutputCollection)
            {
                if (!out1.IsErrorOut)
                    outCol.Add(out1.Name, out1);
            }
            return outCol;
        }

        bool OutputsOk()
        {
            return OutputsOk(ComponentMetaData, _arg, DoNotCreateOutputs);
        }

        #endregion

        /// <summary>
        /// Default interface callback. It creates the same V100 properties that PerformUpgrade adds
        /// to older packages.
        /// </summary>
        private void CreateDefaultInterface()
        {
            CreateInterfaceV100(null);
        }
    }
}
