using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using System.Globalization;
using TelriTor.Crm;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.CrmData
{
    /// <summary>
    /// Base class for CRM source and destination components. It creates the component properties, reads rows from CRM for the source,
    /// saves input rows to CRM for the destination and directs the saved record ids to the new, updated and deleted outputs.
    /// </summary>
    /// <seealso cref="TelriTor.PowerPack.Common.PipelineComponentBase" />
    public class CrmComponentBase : PipelineComponentBase
    {
        /// <summary>
        /// The identifier column length
        /// </summary>
        protected readonly int IdColLength;
        /// <summary>
        /// The batch size default
        /// </summary>
        protected readonly int BatchSizeDefault;
        /// <summary>
        /// The batch size desc
        /// </summary>
        protected readonly string BatchSizeDesc;
        /// <summary>
        /// The report progress interval
        /// </summary>
        protected readonly int ReportProgressInterval;

        //////////////////////////////////////////////////////////

        /// <summary>
        /// The crm request
        /// </summary>
        private CrmDataRequest crmRequest;
        /// <summary>
        /// The crm request
        /// </summary>
        protected CrmDataRequest CrmRequest
        {
            get { return crmRequest; }
            set { crmRequest = value; }
        }
        //////////////////////////////////////////////////////////

        /// <summary>
        /// The sorted new index
        /// </summary>
        private List<int> sortedNewIndex;
        /// <summary>
        /// The sorted updated index
        /// </summary>
        private List<int> sortedUpdatedIndex;
        /// <summary>
        /// The sorted deleted index
        /// </summary>
        private List<int> sortedDeletedIndex;
        /// <summary>
        /// The sorted error index
        /// </summary>
        private List<int> sortedErrorIndex;

        /// <summary>
        /// The date time conversion
        /// </summary>
        private DateTimeConversionArg dtConversion;
        /// <summary>
        /// The number of input buffers processed
        /// </summary>
        private int batchNumber;

        /// <summary>
        /// The sorted first input col infos
        /// </summary>
        private List<IColumnInfo> sortedFirstInputCol;

        /// <summary>
        /// The output new
        /// </summary>
        protected const string OUTPUT_NEW = "New Records Output";
        /// <summary>
        /// The output updated
        /// </summary>
        protected const string OUTPUT_UPDATED = "Updated Records Output";
        /// <summary>
        /// The output deleted
        /// </summary>
        protected const string OUTPUT_DELETED = "Deleted Records Output";
        /// <summary>
        /// The output crm rowid column
        /// </summary>
        protected const string OUTPUT_CRM_ROWID_COLUMN = "CrmRecordId";
        /// <summary>
        /// Whether date values are converted while writing to the output buffer
        /// </summary>
        public bool DelayedDateConversion;
        /// <summary>
        /// The new record buffer identifier
        /// </summary>
        private int newRecordBufferID = -1;
        /// <summary>
        /// The updated record buffer identifier
        /// </summary>
        private int updatedRecordBufferID = -1;
        /// <summary>
        /// The deleted record buffer identifier
        /// </summary>
        private int deletedRecordBufferID = -1;
        /// <summary>
        /// The new record output (Local scope)
        /// </summary>
        IDTSOutput100 newRecordOutput;
        /// <summary>
        /// The updated record output (Local scope)
        /// </summary>
        IDTSOutput100 updatedRecordOutput;
        /// <summary>
        /// The deleted record output (Local scope)
        /// </summary>
        IDTSOutput100 deletedRecordOutput;
        /// <summary>
        /// Whether the new record output is attached
        /// </summary>
        private bool newRecordOutputIsAttached;
        /// <summary>
        /// Whether the updated record output is attached
        /// </summary>
        private bool updatedRecordOutputIsAttached;
        /// <summary>
        /// Whether the deleted record output is attached
        /// </summary>
        private bool deletedRecordOutputIsAttached;
        /// <summary>
        /// The new rows
        /// </summary>
        PipelineBuffer newRows;
        /// <summary>
        /// The updated rows
        /// </summary>
        PipelineBuffer updatedRows;
        /// <summary>
        /// The deleted rows
        /// </summary>
        PipelineBuffer deletedRows;
        /// <summary>
        /// Treat empty bool as null
        /// </summary>
        protected bool _treatEmptyBoolAsNull;
        /// <summary>
        /// Treat empty date as null
        /// </summary>
        protected bool _treatEmptyDateAsNull;
        /// <summary>
        /// Treat empty number as null
        /// </summary>
        protected bool _treatEmptyNumberAsNull;
        //////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="CrmComponentBase"/> class.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <param name="componentType">Type of the component.</param>
        /// <param name="supportErrorOutput">if set to <c>true</c> [support error output].</param>
        /// <param name="supportConnection">if set to <c>true</c> [support connection].</param>
        /// <param name="supportExternalMetadata">if set to <c>true</c> [support external metadata].</param>
        /// <param name="isAsyncTransform">if set to <c>true</c> [is asynchronous transform].</param>
        protected CrmComponentBase(string className, ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, int batchSizeDefault, string batchSizeDesc, int idColLength)
            : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform)
        {
            this.BatchSizeDefault = batchSizeDefault;
            this.BatchSizeDesc = batchSizeDesc;
            this.IdColLength = idColLength;

        }

        /// <summary>
        /// CreateDefaultProperties is called once, when component is created for very first time.
        /// In this function you must create all properties required for your component And set their default values. 
        /// </summary>
        protected override void CreateDefaultProperties()
        {
            base.CreateDefaultProperties();

            if (this.ComponentType == ComponentType.SourceAdapter)
            {
                SetCrmConnProps();

                SetCrmDataSourceProps();

                SetCrmDSourceCrmQueryProps();

                SetCrmDSourceMaxRowsProps();

                SetCrmDataOptionalProps();

                SetCrmSourceIncludeDeletedProps();

                SetCrmDSourceCrmDateTimeModeProps();
                SetCrmDSourceSsisDateTimeModeProps();
            }


            if (this.ComponentType == ComponentType.DestinationAdapter)
            {
                SetCrmConnProps();

                SetCrmDestIgnoreFieldsInInputNullProps();
                SetCrmDestSetToNullFieldsInInputNullProps();

                SetCrmDestEnableMultiThreadsProps();
                SetCrmDestMaxMultiThreadsProps();
            }



        }

        private void SetCrmDestMaxMultiThreadsProps()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(CrmConsts.PROP_MAX_THREADS, CrmConsts.PROP_MAX_THREADS_DESC, GetDefaultThreads(), "", true);
        }

        protected virtual int GetDefaultThreads()
        {
            return 5;
        }

        private void SetCrmDestEnableMultiThreadsProps()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(CrmConsts.PROP_ENABLE_PARALLEL, CrmConsts.PROP_ENABLE_PARALLEL_DESC, GetDefaultEnableMultiThreads(), "", true);
        }

        protected virtual bool GetDefaultEnableMultiThreads()
        {
            return false;
        }


        /// <summary>
        /// Shoulds the update output due to count mismatch.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldUpdateOutputDueToCountMismatch()
        {

            bool isDesignMode=false;
            try
            {
                // Failing to detect design mode is treated as runtime, so the output check is
                // skipped.
                isDesignMode = SsisHelper.IsDesignMode();
            }
            catch (Exception) { }


            // This is checked only at design time and only for components with optional outputs.
            // It returns true when the outputs present do not match what WriteMode needs, so
            // Validate asks for new metadata.
            if (!this.HasOptionalOutputs)
                return false;

            if (!isDesignMode)
                return false;

            List<IDTSOutput100> outputs = this.GetOutputs(false);

            if (this.DoNotCreateOutputs)
            {
                if (outputs.Count == 0)
                {
                    // When outputs are not created and none exist, there is nothing to compare, so
                    // new metadata is not requested.
                    return false; //Dont ask  SSIS to call validate method
                }
            }

            if (this.CrmRequest.WriteMode == CrmDataWriteMode.Insert)
            {
                if (outputs.Count == 0 ||
                    (outputs.Count > 1 || outputs[0].Name != OUTPUT_NEW))
                {
                    return true;
                }
            }

            if (this.CrmRequest.WriteMode == CrmDataWriteMode.Delete)
            {
                if (outputs.Count == 0 ||
                   (outputs.Count > 1 || outputs[0].Name != OUTPUT_DELETED))
                {
                    return true;
                }
            }

            if (this.CrmRequest.WriteMode == CrmDataWriteMode.Update)
            {
                if (outputs.Count == 0 ||
                   (outputs.Count > 1 || outputs[0].Name != OUTPUT_UPDATED))
                {
                    return true;
                }
            }

            if (this.CrmRequest.WriteMode == CrmDataWriteMode.UpdateOrInsert)
            {
                // Upsert mode needs exactly two outputs, new and updated. Only the count is
                // checked, not the names.
                if (outputs.Count == 0 || outputs.Count != 2)
                {
                    return true;
                }
            }


            return false;

        }

        private void SetCrmDSourceCrmQueryProps()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(CrmConsts.PROP_QUERY, CrmConsts.PROP_QUERY_DESC, "", "", true);
            SsisHelper.SetPropEditor_MultiLineEdit(prop);
        }

        /// <summary>
        /// Creates the SSIS Properties.
        /// </summary>
        private void SetCrmSourceIncludeDeletedProps()
        {

            IDTSCustomProperty100 prop = CreatePropertySafe(CrmConsts.PROP_INCLUDE_DELETED, CrmConsts.PROP_INCLUDE_DELETED_DESC, false, "", true);
        }


        /// <summary>
        /// Sets the fields to set null if input null props.
        /// </summary>
        private void SetCrmDestSetToNullFieldsInInputNullProps()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(CrmConsts.PROP_FIELDS_TO_SET_NULL_IF_INPUT_IS_NULL, CrmConsts.PROP_FIELDS_TO_SET_NULL_IF_INPUT_IS_NULL_DESC, "", "", true);
        }

        private void SetCrmDestIgnoreFieldsInInputNullProps()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(CrmConsts.PROP_IGNORE_FIELDS_IF_NULL, CrmConsts.PROP_IGNORE_FIELDS_IF_NULL_DESC, false, "", true);

        }



        /// <summary>
        /// Sets the crm data source props.
        /// </summary>
        private void SetCrmConnProps()
        {

            SetCrmDataSourceProps();
            SetCrmDataOptionalProps();
        }

        private ICrmConnection csBase
        {
            get
            {
                return (ICrmConnection)m_connection;
            }
        }

            private void SetCrmDataSourceProps()
        {

            string m_objectNameDesc = CrmConsts.PROP_TABLENAME_DESC_SRC;
            if (this.ComponentType == ComponentType.DestinationAdapter)
                m_objectNameDesc = CrmConsts.PROP_TABLENAME_DESC_DEST;


            IDTSCustomProperty100 prop = CreatePropertySafe(CrmConsts.PROP_TABLENAME, m_objectNameDesc, "", "", true);
            prop.TypeConverter = SsisHelper.GetTableEditor();

        }

        /// <summary>
        /// Sets the crm data optional props.
        /// </summary>
        private void SetCrmDataOptionalProps()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(CrmConsts.PROP_BATCHSIZE, this.BatchSizeDesc, this.BatchSizeDefault, "", true);

        }


        private void SetCrmDSourceCrmDateTimeModeProps()
        {
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(CrmConsts.PROP_INPUT_DATE_CONVERSION_MODE, CrmConsts.PROP_INPUT_DATE_CONVERSION_MODE_DESC, DateTimeConversionMode.None, "", true), typeof(DateTimeConversionMode));
        }

        private void SetCrmDSourceSsisDateTimeModeProps()
        {
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(CrmConsts.PROP_OUTPUT_DATE_CONVERSION_MODE, CrmConsts.PROP_OUTPUT_DATE_CONVERSION_MODE_DESC, DateTimeConversionMode.FormatISO, "", true), typeof(DateTimeConversionMode));
        }

        /// <summary>
        /// Sets the crm source max rows props.
        /// </summary>
        private void SetCrmDSourceMaxRowsProps()
        {

            IDTSCustomProperty100 prop = CreatePropertySafe(CrmConsts.PROP_MAXROWS,
                CrmConsts.PROP_MAXROWS_DESC, 0, "", true);

        }


        /// <summary>
        /// Creates the output for new.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="syncWithInputColumns">if set to <c>true</c> [synchronize with input columns].</param>
        /// <param name="reCreate">if set to <c>true</c> [re create].</param>
        /// <returns></returns>
        protected IDTSOutput100 CreateOutputForNew(IDTSInput100 input, bool syncWithInputColumns, bool reCreate = false)
        {
            return CreateOutput(input, syncWithInputColumns, reCreate, OUTPUT_NEW);
        }
        /// <summary>
        /// Creates the output for updated.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="syncWithInputColumns">if set to <c>true</c> [synchronize with input columns].</param>
        /// <param name="reCreate">if set to <c>true</c> [re create].</param>
        /// <returns></returns>
        protected IDTSOutput100 CreateOutputForUpdated(IDTSInput100 input, bool syncWithInputColumns, bool reCreate = false)
        {
            return CreateOutput(input, syncWithInputColumns, reCreate, OUTPUT_UPDATED);
        }
        /// <summary>
        /// Creates the output for deleted.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="syncWithInputColumns">if set to <c>true</c> [synchronize with input columns].</param>
        /// <param name="reCreate">if set to <c>true</c> [re create].</param>
        /// <returns></returns>
        protected IDTSOutput100 CreateOutputForDeleted(IDTSInput100 input, bool syncWithInputColumns, bool reCreate = false)
        {
            return CreateOutput(input, syncWithInputColumns, reCreate, OUTPUT_DELETED);
        }
        /// <summary>
        /// Creates the output.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="syncWithInputColumns">if set to <c>true</c> [synchronize with input columns].</param>
        /// <param name="reCreate">if set to <c>true</c> [re create].</param>
        /// <param name="outName">Name of the out.</param>
        /// <returns></returns>
        private IDTSOutput100 CreateOutput(IDTSInput100 input, bool syncWithInputColumns, bool reCreate, string outName)
        {
            IDTSOutput100 output = null;

            output = SsisHelper.GetOutputByName(this.ComponentMetaData, outName);

            if (reCreate)
            {
                if (output != null)
                {
                    output.OutputColumnCollection.RemoveAll();
                }
            }

            if (output == null)
                output = ComponentMetaData.OutputCollection.New();


            output.Name = outName;
            output.ExternalMetadataColumnCollection.IsUsed = false;

            if (syncWithInputColumns)
            {
                output.SynchronousInputID = input.ID;

                // Synchronous record outputs share exclusion group 1, so each input row is
                // directed to at most one of them.
                output.ExclusionGroup = 1;
            }
            else
            {
                output.SynchronousInputID = 0;
                output.ExclusionGroup = 0;
            }

            CreateCrmRowIdCol(output);

            return output;
        }
        /// <summary>
        /// Creates the crm row identifier col.
        /// </summary>
        /// <param name="output">The output.</param>
        private void CreateCrmRowIdCol(IDTSOutput100 output)
        {

            // The id column is added only once. Recreating an output clears its columns first, so
            // the column is added again.
            if (output.OutputColumnCollection.Count > 0)
                if (SsisHelper.GetOutputColumnSafe(output, OUTPUT_CRM_ROWID_COLUMN) != null)
                    return; //Already Created

            IDTSOutputColumn100 rowIDCol = output.OutputColumnCollection.New();
            rowIDCol.Name = OUTPUT_CRM_ROWID_COLUMN;
            // The id is stored as a DT_STR column, with the length given to the constructor and
            // the default code page.
            SsisHelper.SetDataTypeForOutputColumn(rowIDCol, DataType.DT_STR, IdColLength, 0, 0, SsisHelper.GetDefaultCodePage());


        }
        /// <summary>
        /// Called after execution. Logs the summary of processed records.
        /// </summary>
        public override void PostExecute()
        {
            base.PostExecute();

            if (this.DoNotCreateOutputs)
            {
                LogSummary(this.IsDestination, false, false, false);
            }
            else
            {
                if (newRecordOutputIsAttached || updatedRecordOutputIsAttached)
                {
                    LogSummary(this.IsDestination, newRecordOutputIsAttached,
                        updatedRecordOutputIsAttached, false);
                }
                else
                {
                    LogSummary(IsDestination, false, false, false);
                }
            }

        }

        /// <summary>
        /// Called before execution. Loads the columns and, for the destination, finds the record outputs and their buffer columns.
        /// </summary>
        public override void PreExecute()
        {
            base.PreExecute();


            ResetData();

            LoadInputOutputColumns();

            if (this.ComponentType == ComponentType.DestinationAdapter)
            {
                if (this.HasAsyncOutputs)
                {
                    foreach (IDTSOutput100 output in ComponentMetaData.OutputCollection)
                    {
                        if (output.IsErrorOut)
                        {
                            // Each lookup maps the sorted input columns to the buffer columns of
                            // its output. It is later used to copy the original record into that
                            // output's rows.
                            this.sortedErrorIndex = new List<int>();
                            this.CreateBuffIdxLookupForOutput(this.GetInput(), output, this.sortedErrorIndex);
                            continue;
                        }

                        if (output.Name == OUTPUT_NEW)
                        {

                            this.sortedNewIndex = new List<int>();

                            this.CreateBuffIdxLookupForOutput(this.GetInput(), output, this.sortedNewIndex);
                            newRecordOutput = output;
                            // The CrmRecordId column index is looked up in the output's own buffer
                            // when outputs are asynchronous, and in the input buffer when they are
                            // synchronous, since synchronous outputs share the input buffer.
                            this.newRecordBufferID =
                                BufferManager.FindColumnByLineageID(newRecordOutput.Buffer,
                                    newRecordOutput.OutputColumnCollection[OUTPUT_CRM_ROWID_COLUMN].LineageID);
                        }

                        if (output.Name == OUTPUT_UPDATED)
                        {

                            this.sortedUpdatedIndex = new List<int>();

                            this.CreateBuffIdxLookupForOutput(this.GetInput(), output, this.sortedUpdatedIndex);
                            updatedRecordOutput = output;
                            updatedRecordBufferID =
                                BufferManager.FindColumnByLineageID(updatedRecordOutput.Buffer,
                                    updatedRecordOutput.OutputColumnCollection[OUTPUT_CRM_ROWID_COLUMN].LineageID);
                        }

                        if (output.Name == OUTPUT_DELETED)
                        {

                            this.sortedDeletedIndex = new List<int>();

                            this.CreateBuffIdxLookupForOutput(this.GetInput(), output, this.sortedDeletedIndex);
                            deletedRecordOutput = output;
                            deletedRecordBufferID =
                                BufferManager.FindColumnByLineageID(deletedRecordOutput.Buffer,
                                    deletedRecordOutput.OutputColumnCollection[OUTPUT_CRM_ROWID_COLUMN].LineageID);
                        }


                    }
                }
                else
                {
                    foreach (IDTSOutput100 output in ComponentMetaData.OutputCollection)
                    {
                        if (output.IsErrorOut)
                            continue; // Do Nothing

                        if (output.Name == OUTPUT_NEW)
                        {
                            newRecordOutput = output;
                            newRecordBufferID =
                                BufferManager.FindColumnByLineageID(GetInput().Buffer,
                                    newRecordOutput.OutputColumnCollection[OUTPUT_CRM_ROWID_COLUMN].LineageID);
                        }

                        if (output.Name == OUTPUT_UPDATED)
                        {
                            updatedRecordOutput = output;
                            updatedRecordBufferID =
                                BufferManager.FindColumnByLineageID(GetInput().Buffer,
                                    updatedRecordOutput.OutputColumnCollection[OUTPUT_CRM_ROWID_COLUMN].LineageID);
                        }

                        if (output.Name == OUTPUT_DELETED)
                        {
                            deletedRecordOutput = output;
                            deletedRecordBufferID =
                                BufferManager.FindColumnByLineageID(GetInput().Buffer,
                                    deletedRecordOutput.OutputColumnCollection[OUTPUT_CRM_ROWID_COLUMN].LineageID);
                        }


                    }
                }

            }




            if (ComponentType == ComponentType.DestinationAdapter)
            {
                // An output with no downstream path counts as unattached. Saved records are still
                // counted for the summary, but no rows are written for them.
                deletedRecordOutputIsAttached = deletedRecordOutput != null && deletedRecordOutput.IsAttached;
                newRecordOutputIsAttached = newRecordOutput != null && newRecordOutput.IsAttached;
                updatedRecordOutputIsAttached = updatedRecordOutput != null && updatedRecordOutput.IsAttached;
            }

        }



        /// <summary>
        /// Loads the request information of Source tab.
        /// </summary>
        protected void LoadRequestInfoForSource()
        {
            this.CrmRequest.TableName = GetProperty(CrmConsts.PROP_TABLENAME, "", true);
            this.CrmRequest.BatchSize = GetProperty(CrmConsts.PROP_BATCHSIZE, BatchSizeDefault);
            this.CrmRequest.MaxRows = GetProperty(CrmConsts.PROP_MAXROWS, 0);
            // Rows are allowed to fail without stopping the run only when the error output is
            // used.
            this.CrmRequest.ContinueOnError = IsErrorOutputUsed();
            this.CrmRequest.IncludeDeleted = GetProperty(CrmConsts.PROP_INCLUDE_DELETED, false);
            this.CrmRequest.InputDateTimeConversionMode = GetProperty(CrmConsts.PROP_INPUT_DATE_CONVERSION_MODE, DateTimeConversionMode.None);
            this.CrmRequest.OutputDateTimeConversionMode = GetProperty(CrmConsts.PROP_OUTPUT_DATE_CONVERSION_MODE, DateTimeConversionMode.FormatISO);

            // Placeholders in the query are filled in from package variables through ReadVariable.
            this.CrmRequest.SetQueryWithPlaceholder(GetProperty(CrmConsts.PROP_QUERY, ""), ReadVariable);

            // With delayed conversion, dates are converted while being written to the output
            // buffer, using the output mode and this ISO format.
            if (DelayedDateConversion)
            {
                dtConversion = new DateTimeConversionArg() { ISOFormat = "yyyy-MM-ddTHH:mm:ss" };
                dtConversion.Mode = CrmRequest.OutputDateTimeConversionMode;
            }
        }

        /// <summary>
        /// Loads the request information of Destination tab.
        /// </summary>
        protected void LoadRequestInfoForDestination()
        {
            this.CrmRequest.TableName = GetProperty(CrmConsts.PROP_TABLENAME, "", true);
            this.CrmRequest.BatchSize = GetProperty(CrmConsts.PROP_BATCHSIZE, BatchSizeDefault);
            this.CrmRequest.ContinueOnError = IsErrorOutputUsed();

            this.CrmRequest.IgnoreFieldsIfInputNull = GetProperty(CrmConsts.PROP_IGNORE_FIELDS_IF_NULL, false);
            this.CrmRequest.FieldsToSetNullIfInputNull = GetProperty(CrmConsts.PROP_FIELDS_TO_SET_NULL_IF_INPUT_IS_NULL, "");

            this.CrmRequest.EnableParallelThreads = GetProperty(CrmConsts.PROP_ENABLE_PARALLEL, false);
            this.CrmRequest.MaxParallelThreads = GetProperty(CrmConsts.PROP_MAX_THREADS, 5);
        }


        /// <summary>
        /// Called for every input buffer. Collects the rows and saves them to CRM in batches.
        /// </summary>
        /// <param name="inputID">The input identifier.</param>
        /// <param name="buffer">The buffer.</param>
        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {
            this.batchNumber++;

            PreCacheForPrimeInput(inputID, buffer);
            bool AllowInputColumnsMissing = false;

            int batchSize = CrmRequest.BatchSize;
            bool enableBulkMode = CrmRequest.EnableBulkMode;
            int maxRowsPerJob = CrmRequest.MaxRowsPerJob;
            int noOfRecordsProcessed = 0;

            if (enableBulkMode == false)
            {
                if (CrmRequest.EnableParallelThreads)
                {
                    // In parallel mode one send covers a batch for each thread. Example: a batch
                    // size of 200 with 5 threads sends every 1000 rows. Bulk mode ignores this
                    // because it uses MaxRowsPerJob instead.
                    batchSize = batchSize * CrmRequest.MaxParallelThreads;
                }
            }

            if (HasAsyncOutputs)
            {
                // With asynchronous outputs the input columns are sorted by id once, and the
                // sorted list is reused for later buffers. This keeps the record values in the
                // order the error and record lookups expect.
                if (sortedFirstInputCol == null)
                    sortedFirstInputCol = GetSortedInputColInfosById(FirstInputColInfos);
            }
            else
                sortedFirstInputCol = FirstInputColInfos;


            while (buffer.NextRow())
            {
                try
                {
                    var values = new List<object>();
                    Record dataRow = new Record(sortedFirstInputCol,values);

                    noOfRecordsProcessed++;

                    foreach (var col in sortedFirstInputCol)
                    {
                

                        ColumnInfoBase curSsisInputCol = (ColumnInfoBase)col;

                        object val = null;

                            // Values are read through the Buffer property, not the buffer
                            // parameter. PreCacheForPrimeInput is expected to have set Buffer to
                            // this same buffer.
                            val = SsisHelper.GetValueFromBuffer(curSsisInputCol.DataType,
                                curSsisInputCol.BufferColumnIndex, Buffer);



                        // Date values are sent to CRM as invariant strings in the form
                        // "yyyy-MM-ddTHH:mm:ss" with no offset. For a DateTimeOffset, the offset
                        // is dropped.
                        if (val is DateTime)
                            val = ((DateTime)val).ToStringInvariant("yyyy-MM-ddTHH:mm:ss");
                        else if (val is DateTimeOffset)
                            val = ((DateTimeOffset)val).ToStringInvariant("yyyy-MM-ddTHH:mm:ss");


                        dataRow.Values.Add(val);


                    }

                    _rows.Add(dataRow);
                    _rowIdx++;
                    this.FireCrmDestProgress();

                    // _rowIdx counts rows across all input buffers, so batch boundaries do not
                    // restart at each new buffer. A batchSize of zero would throw
                    // DivideByZeroException here.
                    bool reachedProcessRowLimit = _rowIdx % (long)batchSize == 0;

                    if (enableBulkMode)
                    {
                        // In bulk mode a send happens every maxRowsPerJob rows instead. This also
                        // divides by the value, so it must not be zero.
                        reachedProcessRowLimit = (_rowIdx % maxRowsPerJob == 0);
                    }

                    if (reachedProcessRowLimit)
                        this.SendUsingCsBase(buffer, false);
                }
                catch (Exception err)
                {
                    // A row that cannot be read or sent is redirected or fails the component. The
                    // returned flag is not used, so the loop goes on with the next row.
                    bool currentErrorIsFatal = RedirectErrorRowsIfNeeded(0, AllowInputColumnsMissing, redirectAll: true, ex: err, buffLastRowReached: false);
                }
            }

            // Rows left over are flushed at the end of every input buffer. In bulk mode they are
            // held until the end of the rowset, so that jobs can span several buffers.
            bool shouldMoveToNextRecord = this._rows.Count > 0;

            if (enableBulkMode)
            {
                shouldMoveToNextRecord = buffer.EndOfRowset && this._rows.Count > 0;
            }

            if (shouldMoveToNextRecord)
            {
                this.FireCrmDestProgress(true);
                try
                {
                    this.SendUsingCsBase(buffer, true);

                }
                catch (Exception errFinal)
                {
                    try
                    {
                        bool currentErrorIsFatal = RedirectErrorRowsIfNeeded(0, AllowInputColumnsMissing, redirectAll: true, ex: errFinal, buffLastRowReached: true);
                    }
                    catch (Exception ex)
                    {
                        // If the error cannot be redirected, the new exception keeps the original
                        // save error as its message and carries the redirect failure as its inner
                        // exception.
                        throw new Exception(errFinal.ToString(), ex);
                    }
                }
            }
            else if (HasAsyncOutputs && buffer.EndOfRowset)
            {
                this.SetEndOfRowsetForAsyncOutputs();
            }
        }
        /// <summary>
        /// Fires the crm destination progress.
        /// </summary>
        /// <param name="forceUpdate">if set to <c>true</c> [force update].</param>
        private void FireCrmDestProgress(bool forceUpdate = false)
        {

            // When no interval is set, progress is logged every 100000 rows. A forced update
            // always logs, whatever the interval.
            if (forceUpdate || ReportProgressInterval > 0)
            {

                if (forceUpdate || _rowIdx % ReportProgressInterval == 0)
                {
                    FireInfo(() => "Row Process: " + _rowIdx, false);
                }

            }
            else
            {
                if (_rowIdx % 100000 == 0)
                {
                    FireInfo(() => "Row Process: " + _rowIdx, false);
                }
            }


        }

        /// <summary>
        /// Sends the using csBase.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="setEndOfRowset">if set to <c>true</c> [set end of rowset].</param>
        private void SendUsingCsBase(PipelineBuffer buffer, bool setEndOfRowset = false)
        {
            if (this._rows.Count <= 0)
                return;

            int currentRow = -1;

            if (setEndOfRowset)
            {
                currentRow = -1; //Use buffer Indexes from SSIS
            }
            else
            {
                // A batch can be sent in the middle of a buffer, so the current SSIS row is saved
                // here and restored in the finally block. This lets ProcessInput go on reading
                // from the same position once the batch is saved.
                currentRow = buffer.CurrentRow; //Crm might not proocess all records at once so we need to rever SSIS row number
            }

            try
            {
                CrmRequest.Records = this._rows;
                var result = csBase.SaveCrmRecords(CrmRequest);
                bool err_noRedirectNoFail = false;

                List<CrmSaveResult> resultList = result.ToList();

                if (!HasAsyncOutputs)
                {
                    if (setEndOfRowset)
                    {
                        // On a final send, the rows still held in _rows are the last _rows.Count
                        // rows of the buffer. Example: with RowCount 250 and 50 pending rows, the
                        // cursor starts at row 200.
                        buffer.CurrentRow = buffer.RowCount - this._rows.Count;
                    }
                    else
                    {
                        // On a mid-buffer send the cursor sits on the last row added, so it is
                        // moved back to the first row of the batch. Example: at row 99 with 100
                        // pending rows, the cursor goes to row 0.
                        buffer.CurrentRow = buffer.CurrentRow - (this._rows.Count - 1);
                    }
                }

                // This assumes SaveCrmRecords returns one result per record, in the same order as
                // _rows. On a synchronous output each result is matched to a buffer row by
                // position, and fewer results than rows makes resultList[k] throw.
                for (int k = 0; k < _rows.Count; k++)
                {
                    CrmSaveResult curRes = resultList[k];

                    if (curRes.Success)
                    {
                        if (CrmRequest.WriteMode == CrmDataWriteMode.Insert)
                            AddToNewRec(curRes);
                        else if (CrmRequest.WriteMode == CrmDataWriteMode.Delete)
                            AddToDeleteRec(curRes);
                        else if (CrmRequest.WriteMode == CrmDataWriteMode.Update)
                            AddToUpdatedRec(curRes);
                        else if (CrmRequest.WriteMode == CrmDataWriteMode.UpdateOrInsert)
                            AddToUpsertRec(curRes);
                    }
                    else if (this.HasAsyncOutputs)
                    {
                        PipelineException err = new PipelineException(curRes.Error, curRes.OriginalRecord, null);
                        err.BufferIndexLookup = this.sortedErrorIndex;

                        int errorRedirectResult = this.HandleDestError(0, err, ref err_noRedirectNoFail, false);

                    }
                    else
                    {
                        int errorRedirectResult = this.HandleDestError(0, new Exception(curRes.Error), ref err_noRedirectNoFail, sync: true);
                    }

                    if (!HasAsyncOutputs)
                    {
                        // With synchronous outputs the buffer cursor has to step forward once per
                        // result, so that DirectRow and HandleDestError act on the row that
                        // matches result k.
                        Buffer.NextRow(); //Move SSIS Buffer manuualy. For Async SSIS moves cursors automatically
                    }

                }

                // _rows is cleared only after every result has been handled. If SaveCrmRecords
                // throws, the rows stay pending and the next send, or the final send, tries them
                // again.
                this._rows.Clear();
            }
            finally
            {
                // The cursor is restored only for mid-buffer sends. A final send keeps currentRow
                // at -1, so the cursor stays wherever the result loop left it.
                if (currentRow >= 0)
                    Buffer.CurrentRow = currentRow; //Restore SSIS Cursor so it will loop again


                // Asynchronous output buffers must be closed exactly once, after the last batch.
                // An error buffer that is left open makes the pipeline keep waiting for more rows.
                if (HasAsyncOutputs && setEndOfRowset && buffer.EndOfRowset)
                {
                    this.SetEndOfRowsetForAsyncOutputs();
                }



            }



        }

        /// <summary>
        /// Sets end of rowset on the asynchronous error and record output buffers.
        /// </summary>
        private void SetEndOfRowsetForAsyncOutputs()
        {
            if (this._errOutputUsed && this.BufferErr != null)
            {
                //Need to call other wise it will call infinite loop after this method when no more data for errorrow
                this.BufferErr.SetEndOfRowset();
            }

            if (this.newRecordOutputIsAttached)
            {
                this.newRows.SetEndOfRowset();
            }
            if (this.updatedRecordOutputIsAttached)
            {
                this.updatedRows.SetEndOfRowset();
            }
            if (this.deletedRecordOutputIsAttached)
            {
                this.deletedRows.SetEndOfRowset();
            }
        }

        /// <summary>
        /// Adds to updated rec.
        /// </summary>
        /// <param name="curRes">The current result.</param>
        private void AddToUpdatedRec(CrmSaveResult curRes)
        {
            this._updated++;

            if (!this.updatedRecordOutputIsAttached)
                return;

            AddForAllAsync(updatedRecordOutput, this.HasAsyncOutputs,
                this.Buffer, this.updatedRows,
                this.updatedRecordBufferID, curRes.Id);


            if (HasAsyncOutputs)
            {
                SetOutputColumns(curRes.OriginalRecord, sortedUpdatedIndex, updatedRows, false);
            }
        }


        /// <summary>
        /// Adds to delete rec.
        /// </summary>
        /// <param name="curRes">The current result.</param>
        private void AddToDeleteRec(CrmSaveResult curRes)
        {
            this._deleted++;

            if (!this.deletedRecordOutputIsAttached)
                return;

            AddForAllAsync(deletedRecordOutput, this.HasAsyncOutputs,
                this.Buffer, this.deletedRows,
                this.deletedRecordBufferID, curRes.Id);


            if (HasAsyncOutputs)
            {
                SetOutputColumns(curRes.OriginalRecord, sortedDeletedIndex, deletedRows, false);
            }

        }

        /// <summary>
        /// Adds for all asynchronous.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="HasAsyncOutputs">if set to <c>true</c> [has asynchronous outputs].</param>
        /// <param name="syncBuffer">The synchronize buffer.</param>
        /// <param name="asyncOutBuffer">The asynchronous out buffer.</param>
        /// <param name="columnBufferIdx">Index of the column buffer.</param>
        /// <param name="val">The value.</param>
        private static void AddForAllAsync(IDTSOutput100 output, bool HasAsyncOutputs, PipelineBuffer syncBuffer, PipelineBuffer asyncOutBuffer,
            int columnBufferIdx, object val)
        {
            if (HasAsyncOutputs)
            {
                asyncOutBuffer.AddRow();
                // Asynchronous outputs get a new row with the id set. Synchronous outputs set the
                // id on the current input row and direct that row to the output, so the cursor
                // must already be on the matching row.
                asyncOutBuffer[columnBufferIdx] = val;
            }
            else
            {
                syncBuffer[columnBufferIdx] = val;
                syncBuffer.DirectRow(output.ID);
            }
        }

        /// <summary>
        /// Adds to upsert rec.
        /// </summary>
        /// <param name="curRes">The current result.</param>
        private void AddToUpsertRec(CrmSaveResult curRes)
        {
            // For an upsert, the Created flag decides whether the result goes to the new output or
            // the updated output.
            if (curRes.Created)
                AddToNewRec(curRes);
            else
                AddToUpdatedRec(curRes);
        }


        /// <summary>
        /// Adds to new rec.
        /// </summary>
        /// <param name="curRes">The current result.</param>
        private void AddToNewRec(CrmSaveResult curRes)
        {
            this._inserted++;



            if (!this.newRecordOutputIsAttached)
                return;

            AddForAllAsync(newRecordOutput, this.HasAsyncOutputs,
                this.Buffer, this.newRows,
                this.newRecordBufferID, curRes.Id);


            if (HasAsyncOutputs)
            {
                SetOutputColumns(curRes.OriginalRecord, sortedNewIndex, newRows, false);
            }


        }




        /// <summary>
        /// This method is called instead of ProcessInput for SSIS Source components (Source which does not have input buffers, it create data itself).
        /// </summary>
        /// <param name="outputs">The outputs.</param>
        /// <param name="outputIDs">The output i ds.</param>
        /// <param name="buffers">The buffers.</param>
        public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
            PreCacheForPrimeOutput(outputs, outputIDs, buffers, ComponentMetaData);

            // For the destination, PrimeOutput only binds the asynchronous output buffers, and
            // ProcessInput fills them later. Reading from CRM happens only when the outputs are
            // synchronous.
            if (this.HasAsyncOutputs)
            {
                ErrorOutputID = GetErrorOutput().ID;
                BufferErr = FindBuffer(this.ErrorOutputID, outputIDs, buffers);

                if (this.newRecordOutput != null)
                {
                    this.newRows = FindBuffer(this.newRecordOutput.ID, outputIDs, buffers);
                }
                if (this.updatedRecordOutput != null)
                {
                    this.updatedRows = FindBuffer(this.updatedRecordOutput.ID, outputIDs, buffers);
                }
                if (this.deletedRecordOutput != null)
                {
                    this.deletedRows = FindBuffer(this.deletedRecordOutput.ID, outputIDs, buffers);
                }
                return;
            }


            _rowIdx = 0;

            bool enableErrRedirect = false;

            csBase.Logger = this;//To redirect log messages (all log messages fired from CrmBase class)

            var allRecords = csBase.GetCrmRows(CrmRequest);
            CultureInfo inv = CultureInfo.InvariantCulture;

            foreach (CrmDataRow row in allRecords)
            {
                LogInfo(() => $"Row Start Process: {_rowIdx + 1}", LoggingMode.Debugging);

                Buffer.AddRow();
                SsisErrorInfo delayedErrors = new SsisErrorInfo();
                int errors = 0;

                ColumnInfoBase curSsisOutputCol = null;
                object val = null;

                for (int col = 0; col < _outColInfos.Count; col++)
                {
                    try
                    {
                        curSsisOutputCol = (ColumnInfoBase)_outColInfos[col];

                        // CRM rows may leave out fields, for example ones with no value. A missing
                        // column is skipped, so its buffer cell keeps its default null.
                        if (!row.ContainsKey(curSsisOutputCol.ExternalColumnName))
                            continue;

                        val = row[curSsisOutputCol.ExternalColumnName];

                        SsisHelper.SetBufferValue(
                            Buffer,
                            curSsisOutputCol.BufferColumnIndex,
                            val,
                            curSsisOutputCol.DataType,
                            dtConversion, inv,
                            null, _treatEmptyDateAsNull, _treatEmptyNumberAsNull, _treatEmptyBoolAsNull
                        );
                    }
                    catch (Exception err)
                    {
                        int colIdx = col;
                        LogInfo(() => $"Row Failed (ColIdx: {colIdx}): {err.Message}", LoggingMode.Debugging);
                        errors = this.HandleErrorForOutput(curSsisOutputCol, errors, err, val, ref enableErrRedirect, delayedErrors);
                    }
                }

                // A row with any column error is sent to the error output through the delayed
                // error info, then removed from the main buffer. This keeps partly filled rows out
                // of the main output.
                if (errors > 0)
                {
                    RedirectDelayedErrorRow(delayedErrors);
                    Buffer.RemoveRow();
                }

                _rowIdx++;

            }

            // SetEndOfRowset must be called on both buffers, or downstream components wait
            // forever.
            if (Buffer != null)
                Buffer.SetEndOfRowset();

            if (BufferErr != null)
                BufferErr.SetEndOfRowset();

            

        }

        /// <summary>
        /// Resets the component state.
        /// </summary>
        protected override void ResetData()
        {
            base.ResetData();
            OnResetData();
        }

        /// <summary>
        /// Called when [reset data].
        /// </summary>
        private void OnResetData()
        {
        }

        /// <summary>
        /// Builds the output columns from the CRM metadata.
        /// </summary>
        protected void GenerateOutputColumns()
        {
            if (IsValidConnectionAssigned())
            {
                // The connection is opened only for the metadata call and released afterwards.
                AcquireConnections(null);

                List<IColumnInfo> columns = csBase.GetCrmMetaData(CrmRequest);

                List<INoSQLEntity> entities = new List<INoSQLEntity> { SsisNoSQLHelper.ConvertColumnInfoToNoSQLEntity(columns, true, false) };

                IDTSOutput100 output = GetOutput();
                List<IColumnInfo> outputColumns = SsisNoSQLHelper.PopulateOutputColumnsFromNoSQLRows(true, output, entities);

                ReleaseConnections();
            }

        }
        /// <summary>
        /// Generates the input columns.
        /// </summary>
        protected void GenerateInputColumns()
        {
            if (IsValidConnectionAssigned())
            {
                AcquireConnections(null);



                List<IColumnInfo> columns = csBase.GetCrmMetaData(CrmRequest);

                SsisHelper.PopulateInputColumns(GetInput(), columns, false, true, SupportCustomPropsForExtCols);

                ReleaseConnections();
            }
        }
        /// <summary>
        /// Validates the component. Returns DTSValidationStatus.VS_NEEDSNEWMETADATA when columns or outputs must be rebuilt
        /// and DTSValidationStatus.VS_ISBROKEN when input columns or the destination table are missing.
        /// </summary>
        /// <returns></returns>
        public override DTSValidationStatus Validate()
        {
            if (this.ComponentType == ComponentType.SourceAdapter)
            {
                // A source with no output columns yet needs its metadata loaded from CRM.
                if (this.ComponentMetaData.OutputCollection[0].OutputColumnCollection.Count == 0)
                {
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                }
            }
            if (this.ComponentType == ComponentType.DestinationAdapter)
            {
                if (ShouldUpdateOutputDueToCountMismatch())
                {
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                }

                IDTSInput100 input = GetInput();

                if (this.ComponentMetaData.AreInputColumnsValid == false)
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;

                if (input.ExternalMetadataColumnCollection.Count <= 0)
                {
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                }

                if (input.InputColumnCollection.Count <= 0)
                {
                    FireError("Input Columns Missign !");
                    return DTSValidationStatus.VS_ISBROKEN;
                }

                if (string.IsNullOrEmpty(CrmRequest.TableName))
                {
                    FireError("Select a valid destination table.");
                    return DTSValidationStatus.VS_ISBROKEN;
                }
            }


            return base.Validate();
        }

    }
}
