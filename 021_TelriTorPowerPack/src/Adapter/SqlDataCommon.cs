/*
 * Shared base for SQL-style SSIS adapters, plus two classes of property constants. At design time
 * CreateDefaultProperties registers the table, access mode, query, row limit and batch size
 * properties that fit the component type, and GenerateOutputColumns or GenerateInputColumns build
 * columns from the connection's metadata. A source streams rows from the connection's GetRows into
 * the output buffer in PrimeOutput. A destination gathers input rows in ProcessInput and hands
 * them in batches to the writer through ExecuteThresholdRows, inside a transaction that
 * ProcessInput opens and PostExecute ends. SqlRequest is the state all of these share, and it has
 * to be assigned before they run.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

namespace TelriTor.PowerPack.Adapter
{
	/// <summary>
	/// Reads through m_connection as an ISqlDataConnection and writes through it as an
	/// ISqlDataWriter; SqlRequest is read with no null check in the runtime and validation paths.
	/// </summary>
	public class SqlDataComponentBase : PipelineComponentBase
	{
		/// <summary>
		/// The constructor only stores these two; the BatchSize property itself is built from
		/// PROP_BATCHSIZE_DEFAULT and PROP_BATCHSIZE_DESC.
		/// </summary>
		protected readonly int BatchSizeDefault;
		protected readonly string BatchSizeDesc;

		private SqlDataRequest _sqlRequest;

		private IDTSOutput100 _outputNewRec;
		private IDTSOutput100 _outputUpdatedRec;

		/// <summary>
		/// Stays -1 unless PreExecute finds the CrmRecordId column of the matching output in the
		/// input buffer.
		/// </summary>
		private int _outputNewRecColPos = -1;
		private int _outputUpdatedRecColPos = -1;

		private const string CONST_NEW_REC_OUT = "New Records Output";
		private const string CONST_UPDATED_REC_OUT = "Updated Records Output";

		private const string CONST_OUTPUTCOL_CRM_RECID = "CrmRecordId";

		/// <summary>
		/// These PROP_ values are instance fields, so a derived class can change them before
		/// CreateDefaultProperties runs; an empty PROP_ACCESSMODE skips the AccessMode and Query
		/// properties and the AccessMode read.
		/// </summary>
		protected string PROP_TABLENAME = "TableName";
		protected string PROP_TABLENAME_DEFAULT = "";
		protected string PROP_TABLENAME_DESC = "Table name. This option only used when AccessMode=Table";

		protected string PROP_BATCHSIZE = "BatchSize";
		protected int PROP_BATCHSIZE_DEFAULT = 2000;
		protected string PROP_BATCHSIZE_DESC = "How many rows you want to process in each request.";

		protected string PROP_MAXROWS = "MaxRows";
		protected string PROP_MAXROWS_DESC = "Maximum number of rows to fetch from source. 0=Unlimited";
		/// <summary>
		/// Left at 0, which the description defines as no row limit.
		/// </summary>
		protected int PROP_MAXROWS_DEFAULT;

		protected string PROP_ACCESSMODE = "AccessMode";
		protected string PROP_ACCESSMODE_DESC = "AccessMode";
		/// <summary>
		/// Left at the enum's default value unless a derived class assigns it.
		/// </summary>
		protected SqlDataAccessMode PROP_ACCESSMODE_DEFAULT;

		//Hide if accessmode = table
		protected string PROP_QUERY = "Query";
		protected string PROP_QUERY_DEFAULT = "";

		/// <summary>
		/// Read at the end of each ProcessInput call, where a true value saves pending rows even
		/// when more buffers follow.
		/// </summary>
		public bool AlwaysSaveOnBufferChange = true; //True=Save immediately when buffer change false=Save only if batch count reached

		/// <summary>
		/// The final base argument is false, the slot that StreamWriteBase fills from its
		/// connectionOptional parameter.
		/// </summary>
		protected SqlDataComponentBase(string className, ComponentType componentType, bool supportErrorOutput,
			bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, int batchSizeDefault, string batchSizeDesc) :
			base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform, false)
		{
			BatchSizeDefault = batchSizeDefault;
		    BatchSizeDesc = batchSizeDesc;
		}

		/// <summary>
		/// True only when the concrete type implements ISupportServerSideBatch; only then does
		/// OnProcessSaveResult match per-row results to buffer rows.
		/// </summary>
		protected bool SupportServerSideBatch { get { return this is ISupportServerSideBatch; } }

		/// <summary>
		/// Sources get table name, access mode, query, max rows and batch size, while destinations
		/// get table name and batch size; on the source path CreateTableNameProp is reached twice.
		/// </summary>
		protected override void CreateDefaultProperties()
		{
			base.CreateDefaultProperties();

			if (ComponentType == ComponentType.SourceAdapter)
			{
				CreateSrcTableOrQueryProp();
				CreateAccessModeProp();
				CreateTableNameProp();
				CreateQueryProp();
				CreateMaxRowsProp();
				CreateBatchSizeProp();
			}

			if (ComponentType == ComponentType.DestinationAdapter)
			{
				CreateSrcTableOrQueryProp();
			}
		}

		protected void CreateAccessModeProp()
		{
			if (!string.IsNullOrEmpty(PROP_ACCESSMODE))
				CreatePropertySafe(PROP_ACCESSMODE, PROP_ACCESSMODE_DESC, PROP_ACCESSMODE_DEFAULT, "", true);
		}

		/// <summary>
		/// Adds batch size here only for destinations, because CreateDefaultProperties adds it
		/// separately for sources.
		/// </summary>
		private void CreateSrcTableOrQueryProp()
		{
			CreateTableNameProp();
			if (ComponentType == ComponentType.DestinationAdapter)
				CreateBatchSizeProp();
		}
		private ISqlDataWriter SqlDbWriter
		{
			get { return m_connection as ISqlDataWriter; } //don't throw any error intentionally
		}
		/// <summary>
		/// Used on the save path inside the try of ExecuteThresholdRows, so a connection that
		/// cannot write raises an InvalidCastException that goes to RedirectErrorRowsIfNeeded.
		/// </summary>
		private ISqlDataWriter SqlDbWriterStrict
		{
			get { return (ISqlDataWriter)m_connection; }
		}
		private ISqlDataConnection SqlConnectionStrict
		{
			get { return (ISqlDataConnection)m_connection; }
		}

		/// <summary>
		/// Called at the start of every ProcessInput call, before any row is read, so an override
		/// can adjust SqlRequest.BatchSize for each buffer.
		/// </summary>
		protected virtual void UpdateBatchSize()
		{
		}

		protected virtual string GetPropertyDesc(string propname, string desc)
		{
			return desc;
		}

		protected virtual string GetPropertyEditor(string propname, string defaultEditor)
		{
			return defaultEditor;
		}

		protected void CreateTableNameProp()
		{
			string propDesc = GetPropertyDesc(PROP_TABLENAME, PROP_TABLENAME_DESC);
			var prop = CreatePropertySafe(PROP_TABLENAME, propDesc,
				PROP_TABLENAME_DEFAULT, "", true);

			// Queue components get the queue editor instead of the table editor; GetPropertyEditor
			// can still replace either one.
			if (this is QueueComponentBase)
			{
				prop.TypeConverter = GetPropertyEditor(PROP_TABLENAME, SsisHelper.GetQueueEditor());
				return;
			}
			prop.TypeConverter = GetPropertyEditor(PROP_TABLENAME, SsisHelper.GetTableEditor());
		}

		private void CreateBatchSizeProp()
		{
			CreatePropertySafe(PROP_BATCHSIZE, PROP_BATCHSIZE_DESC, PROP_BATCHSIZE_DEFAULT, "", true);
		}

		private void CreateQueryProp()
		{
			if (!string.IsNullOrEmpty(PROP_ACCESSMODE))
			{
				string propDesc = GetPropertyDesc(PROP_QUERY, "Custom SQL query to extract data (e.g SELECT * FROM AdventureWorks.HumanResources.Employee)");
				SsisHelper.SetPropEditor_MultiLineEdit(CreatePropertySafe(PROP_QUERY,
					propDesc,
					PROP_QUERY_DEFAULT, "", true));
			}
		}


		protected void CreateMaxRowsProp()
		{
			var prop=CreatePropertySafe(PROP_MAXROWS, PROP_MAXROWS_DESC, PROP_MAXROWS_DEFAULT, "", true);
		}

		/// <summary>
		/// The output is synchronous with the input and in exclusion group 1, so an input row goes
		/// to at most one of the new or updated outputs; each carries an 18-character DT_STR
		/// CrmRecordId column in the default code page.
		/// </summary>
		protected void CreateOutputForNew(IDTSInput100 input)
		{
			var newOutput = ComponentMetaData.OutputCollection.New();
			newOutput.Name = CONST_NEW_REC_OUT;
			newOutput.ExternalMetadataColumnCollection.IsUsed = false;

			newOutput.SynchronousInputID = input.ID;
			newOutput.ExclusionGroup = 1;

			var outCol = newOutput.OutputColumnCollection.New();
			outCol.Name = CONST_OUTPUTCOL_CRM_RECID;

			SsisHelper.SetDataTypeForOutputColumn(outCol, DataType.DT_STR, 18, 0, 0, SsisHelper.GetDefaultCodePage());
		}

		protected void CreateOutputForUpdated(IDTSInput100 input)
		{
			var newOutput = ComponentMetaData.OutputCollection.New();
			newOutput.Name = CONST_UPDATED_REC_OUT;
			newOutput.ExternalMetadataColumnCollection.IsUsed = false;

			newOutput.SynchronousInputID = input.ID;
			newOutput.ExclusionGroup = 1;

			var outCol = newOutput.OutputColumnCollection.New();
			outCol.Name = CONST_OUTPUTCOL_CRM_RECID;

			SsisHelper.SetDataTypeForOutputColumn(outCol, DataType.DT_STR, 18, 0, 0, SsisHelper.GetDefaultCodePage());
		}

		/// <summary>
		/// Ends the transaction opened in ProcessInput, but only when the connection is a writer;
		/// any failure while logging the destination summary is swallowed.
		/// </summary>
		public override void PostExecute()
		{
			base.PostExecute();

			var sqlDataWriter = SqlDbWriter;
			if (sqlDataWriter != null)
				sqlDataWriter.TransactionEnd(SqlRequest.Transaction);

			try
			{
				if (ComponentType == ComponentType.DestinationAdapter)
					LogSummary(false, false, false, false, "Processing completed", null, SqlRequest.TableName);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Only sources log here; a non-empty Query wins over the table name, and logging errors
		/// are swallowed.
		/// </summary>
		public void LogSourcePreExec()
		{
			if (ComponentType == ComponentType.SourceAdapter)
			{
				try
				{
					if (!string.IsNullOrEmpty(SqlRequest.Query))
						FireInfo("Extracting data using Query: " + SqlRequest.Query);
					else
						FireInfo("Extracting data from Table: " + SqlRequest.TableName);
				}
				catch
				{
				}
			}
		}

		public void LogDestPreExec()
		{
		}

		/// <summary>
		/// ResetData clears state before columns are loaded; then, for destinations, the new and
		/// updated outputs are looked up by name and left null with a -1 position if absent.
		/// </summary>
		public override void PreExecute()
		{
			base.PreExecute();

			ResetData();

			LoadInputOutputColumns(false, null, null);

			LogSourcePreExec();
			LogDestPreExec();

			if (ComponentType == ComponentType.DestinationAdapter)
			{
				var input = GetInput();

				foreach (IDTSOutput100 item in ComponentMetaData.OutputCollection)
				{
					// Error outputs are skipped, so only the named data outputs are cached.
					if (item.IsErrorOut) continue;

					if (item.Name == CONST_NEW_REC_OUT)
					{
						_outputNewRec = item;
						// Columns of a synchronous output live in the input buffer, so the
						// position is looked up in input.Buffer by the column's lineage ID.
						_outputNewRecColPos = BufferManager.FindColumnByLineageID(input.Buffer,
							_outputNewRec.OutputColumnCollection[CONST_OUTPUTCOL_CRM_RECID]
								.LineageID);
					}
					if (item.Name == CONST_UPDATED_REC_OUT)
					{
						_outputUpdatedRec = item;
						_outputUpdatedRecColPos = BufferManager.FindColumnByLineageID(input.Buffer,
							_outputUpdatedRec.OutputColumnCollection[CONST_OUTPUTCOL_CRM_RECID]
								.LineageID);
					}
				}
			}
		}

		protected SqlDataRequest SqlRequest
		{
			get { return _sqlRequest; }
			set { _sqlRequest = value; }
		}

		private void LoadSqlRequestInfo()
		{
			// Both fields are read from component properties on each call, with the batch size
			// falling back to PROP_BATCHSIZE_DEFAULT.
			SqlRequest.TableName = GetProperty(PROP_TABLENAME, PROP_TABLENAME_DEFAULT, true);
			SqlRequest.BatchSize = GetProperty(PROP_BATCHSIZE, PROP_BATCHSIZE_DEFAULT);
		}

		protected void LoadSqlRequestInfoForSource()
		{
			LoadSqlRequestInfo();
			if (!string.IsNullOrEmpty(PROP_ACCESSMODE))
			{
				// The generic overload converts the stored property value to the SqlDataAccessMode
				// enum.
				SqlRequest.AccessMode = this.GetProperty<SqlDataAccessMode>(PROP_ACCESSMODE, PROP_ACCESSMODE_DEFAULT);
			}

			SqlRequest.MaxRows = GetProperty(PROP_MAXROWS, PROP_MAXROWS_DEFAULT);

			if (!string.IsNullOrEmpty(PROP_QUERY))
				SqlRequest.Query = GetProperty(PROP_QUERY, PROP_QUERY_DEFAULT, true);
		}

		protected void LoadSqlRequestInfoForDestination()
		{
			// Marks the request as a write before the shared table and batch values are loaded.
			SqlRequest.IsWrite = true;
			LoadSqlRequestInfo();
		}

		public Func<DateTime, object> DateFetcherFun;

	    private int _bufferProcessedCount;
		/// <summary>
		/// When true, rows are never saved by batch size in the middle of a buffer, only at the end
		/// of a ProcessInput call.
		/// </summary>
		public bool FlushAllAtOnce;

		/// <summary>
		/// Each row's values are read from Buffer at each column's BufferColumnIndex and queued in
		/// _rows, with _rowIdx counting rows across calls. With BatchSize 2000 and a 5000-row first
		/// buffer, saves run at rows 2000 and 4000, and the last 1000 are saved at the end of the
		/// call. A BatchSize of 0 makes the modulo throw, and that exception goes to
		/// HandleDestError.
		/// </summary>
		public override void ProcessInput(int inputID, PipelineBuffer buffer)
		{
			_bufferProcessedCount++;

			PreCacheForPrimeInput(inputID, buffer);

			bool eof = false;

			int rowCount=0;
			int batchIdx = 0;

			UpdateBatchSize();

			// The transaction is opened once, on the first call that finds it null, and stays open
			// until PostExecute.
			if (SqlRequest.Transaction == null)
			{
				var wdr = SqlDbWriter;
				if (wdr != null)
					SqlRequest.Transaction = wdr.TransactionStart(SqlRequest);
			}

			while (buffer.NextRow())
			{
				try
				{
					var dataValues = new List<object>();
					rowCount++;

					foreach (ColumnInfoBase item in FirstInputColInfos)
					{
						object val = null;
						val = SsisHelper.GetValueFromBuffer(item.DataType, item.BufferColumnIndex, Buffer, false);
						dataValues.Add(val);
					}

					_rows.Add(new Record(FirstInputColInfos, dataValues));

					_rowIdx++;

					if (!FlushAllAtOnce)
					{
						if (_rowIdx % SqlRequest.BatchSize == 0) //if BatchSize=1, It means Single Table Insert e.g INSERT INTO tbl1 (Col1,Col2) VALUES (@Col1,@Col2)
							ExecuteThresholdRows(buffer);
					}
				}
				catch (Exception ex)
				{
					HandleDestError(batchIdx, ex, ref eof, true);
				}
			}

			bool lastBufferUSR = buffer==null || buffer.EndOfRowset;

			// On the last buffer the outputs are ended before the final save of the remaining
			// rows.
			if (lastBufferUSR)
				EndOutputs();

			// The end-of-call save runs for the last buffer even when _rows is empty, and for
			// other buffers only when AlwaysSaveOnBufferChange holds and rows are pending.
			if (lastBufferUSR || (AlwaysSaveOnBufferChange && _rows.Count > 0))
			{
				try
				{
					ExecuteThresholdRows(buffer, true);
				}
				catch (Exception ex)
				{
					HandleDestError(batchIdx, ex, ref eof, true);
				}
			}
		}

		protected virtual void EndOutputs()
		{
		}

		/// <summary>
		/// _batchCount is raised before the empty check, and SaveRecords is told it is the first
		/// batch only when the count is exactly 1. A mid-buffer save remembers the current row and
		/// restores it in finally, while the final save passes -1 and skips the restore. _rows and
		/// SqlRequest are cleared whether the save succeeds or fails, so a failed batch is not
		/// retried.
		/// </summary>
		private void ExecuteThresholdRows(PipelineBuffer buffer, bool isFinalBuffer=false) //When buffer is finished push remaining data (Commit)
		{
			_batchCount++;	

			if (_rows.Count <= 0) return;

			int? bufferIndex = null;

			if (isFinalBuffer)
				bufferIndex = -1;
			else
				bufferIndex = buffer.CurrentRow;

			if (LogLevel > LogLevelForDest.LogPerEachBatch)
				FireInfo("Saving batch with total rows(" + _rowIdx + ")");
			bool hasIdentityErrors = false;

			try
			{
				SqlRequest.SetRecords(_rows);

				var results = SqlDbWriterStrict.SaveRecords(SqlRequest, _batchCount == 1);

				OnProcessSaveResult(results, buffer, isFinalBuffer);
			}
			catch (Exception ex)
			{
				RedirectErrorRowsIfNeeded(0, hasIdentityErrors, true, ex, isFinalBuffer, true);
			}
			finally
			{
				if(bufferIndex>=0)
					Buffer.CurrentRow = (int)bufferIndex;

				_rows.Clear();
				SqlRequest.Reset();
			}
		}

		/// <summary>
		/// Runs before ExecuteThresholdRows clears _rows, so _rows.Count is still the batch size.
		/// The cursor moves back to the batch's first row: for a final save with RowCount 5000 and
		/// 1000 pending, it goes to 4000, and mid-buffer with CurrentRow 1999 and 2000 pending, it
		/// goes to 0. Results are then paired in order with buffer rows, and each failure is
		/// reported through HandleDestError.
		/// </summary>
		protected virtual void OnProcessSaveResult(IEnumerable<ISaveResult> saveResults, PipelineBuffer buffer,bool lastBufferRowReached)
		{
			bool cancel = false;
			if (SupportServerSideBatch)
			{
				if (lastBufferRowReached)
				{
					buffer.CurrentRow = buffer.RowCount - _rows.Count;
				}
				else
				{
					buffer.CurrentRow = buffer.CurrentRow - (_rows.Count-1);
				}

				List<ISaveResult> listResult = null;
				
				if(saveResults!=null)
					listResult = saveResults.ToList();

				for (int row = 0; row < _rows.Count; row++)
				{
					var result = listResult[row];

					if (!result.Success)
						HandleDestError(0, new Exception(result.ErrorMessage), ref cancel, true);

					var continueToNext = Buffer.NextRow();
				}
			}
		}

		/// <summary>
		/// The connection is given this component as its logger, and ContinueOnError is set before
		/// rows are fetched. Each fetched row is added to Buffer, and values are matched to output
		/// columns by ExternalColumnName, skipping keys the row lacks. A row with any column error
		/// is redirected to the error output and removed from the main output.
		/// </summary>
		public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
		{
			PreCacheForPrimeOutput(outputs, outputIDs, buffers, ComponentMetaData);

			_rowIdx = 0;

			bool eof = false;
			SqlConnectionStrict.Logger = this;

			try
			{
				SqlRequest.ContinueOnError = true;

				foreach (var row in SqlConnectionStrict.GetRows(SqlRequest))
				{
					Buffer.AddRow();

					SsisErrorInfo errInfo = new SsisErrorInfo();
					int errCount = 0;

					ColumnInfoBase colInfo = null;
					object val = null;

					var nullableCols = SsisCommonUtil.GetNullableColumns(_outColInfos);

					for (int i = 0; i < _outColInfos.Count; i++)
					{
						try
						{
							colInfo = (ColumnInfoBase)_outColInfos[i];
							if (!row.ContainsKey(colInfo.ExternalColumnName))
							{
								// The last column is checked even when its key is absent, so a
								// BadSqlDataRow always raises its message and counts as an error.
								if (i == _outColInfos.Count - 1)
								{
									if (row is BadSqlDataRow)
										throw new Exception(((BadSqlDataRow)row).ErrorMessage);
								}

								continue;
							}

							val = row[colInfo.ExternalColumnName];

							// For nullable columns, an empty string is written as null rather than
							// as an empty value.
							if (nullableCols[i])
							{
								if (val == null || string.IsNullOrEmpty(val.ToString()))
									val = null;
							}

							SsisHelper.SetSsisValueEx(Buffer, colInfo.BufferColumnIndex, val, colInfo.DataType);

							if (i == _outColInfos.Count - 1)
							{
								if (row is BadSqlDataRow)
									throw new Exception(((BadSqlDataRow)row).ErrorMessage);
							}
						}
						catch (Exception ex)
						{
							errCount = HandleErrorForOutput(colInfo, errCount, ex, val, ref eof, errInfo);
						}
					}
					if (errCount > 0)
					{
						RedirectDelayedErrorRow(errInfo, true);
						Buffer.RemoveRow();
					}
					_rowIdx++;
				}
			}
			catch (Exception ex)
			{
				// Failures outside the per-column handling, such as GetRows throwing, land here;
				// the end-of-rowset calls below run only if HandleException returns.
				HandleException(ex);
			}

			if (Buffer != null) Buffer.SetEndOfRowset();
			if (BufferErr != null) BufferErr.SetEndOfRowset();
		}

		/// <summary>
		/// By default the exception is rethrown, which stops PrimeOutput before its end-of-rowset
		/// calls.
		/// </summary>
		protected virtual void HandleException(Exception ex)
		{
			throw ex;
		}

		protected override void ResetData()
		{
			base.ResetData();
			ResetInternalVars();
		}

		private void ResetInternalVars()
		{
		}

		//METADATA....
		protected void GenerateOutputColumns(bool forceCreate = false, bool useLabel = false,
			bool skipBlankScan = false)
		{
			// Does nothing without a valid connection. IsMetaDataRequest is turned off again in
			// finally, but ThrowErrorIfNoMeta stays true. Columns are created for
			// non-destinations, or for destinations when forceCreate is set. If GetMetaData
			// throws, ReleaseConnections is not reached.
			if (IsValidConnectionAssigned())
			{
				AcquireConnections(null);
				List<IColumnInfo> infos;

				try
				{
					SqlRequest.IsMetaDataRequest = true;
					SqlRequest.ThrowErrorIfNoMeta = true;

					infos = SqlConnectionStrict.GetMetaData(SqlRequest);
				}
				finally
				{
					SqlRequest.IsMetaDataRequest = false;
				}

				var meta = new List<INoSQLEntity> {SsisNoSQLHelper.ConvertColumnInfoToNoSQLEntity(infos, true, useLabel)};
				
				IDTSOutput100 output = GetOutput();
				List<IColumnInfo> willUseCols =
					SsisNoSQLHelper.PopulateOutputColumnsFromNoSQLRows(
						ComponentType != ComponentType.DestinationAdapter || forceCreate, output, meta,
						skipBlankScan: skipBlankScan);
				ReleaseConnections();
			}
		}

		protected void GenerateInputColumns()
		{
			if (IsValidConnectionAssigned())
			{
				AcquireConnections(null);

				// The previous IsMetaDataRequestForInput value is restored in finally, so input
				// metadata mode never outlasts this call.
				var temp = SqlRequest.IsMetaDataRequestForInput;
				try
				{
					SqlRequest.IsMetaDataRequestForInput = true;
					var colInfos = SqlConnectionStrict.GetMetaData(SqlRequest);
					
					SsisHelper.PopulateInputColumns(GetInput(), colInfos,
						false, true); 
					ReleaseConnections();
				}
				finally
				{
					SqlRequest.IsMetaDataRequestForInput = temp;
				}
			}
		}

		/// <summary>
		/// Only destinations get these checks, and the first failing one decides the status: an
		/// empty table name is broken, invalid input columns or no external columns need new
		/// metadata, and no input columns is broken.
		/// </summary>
		public override DTSValidationStatus Validate()
		{
			if (ComponentType == ComponentType.DestinationAdapter)
			{
				IDTSInput100 input = GetInput();
				if (string.IsNullOrEmpty(SqlRequest.TableName))
				{
					FireError("TableName is not found on metadata properties.");
					return DTSValidationStatus.VS_ISBROKEN;
				}

				if (!ComponentMetaData.AreInputColumnsValid)
				{
					return DTSValidationStatus.VS_NEEDSNEWMETADATA;
				}

				if (SupportExternalMetadata)
				{
					//Must specify external columns manually inside Advanced Editor and map external to input columns
					if (input.ExternalMetadataColumnCollection.Count <= 0)
						return DTSValidationStatus.VS_NEEDSNEWMETADATA;
				}

				if (input.InputColumnCollection.Count <= 0)
				{
					FireError("No Columns defined. Open the component editor and refreh metadata.");
					return DTSValidationStatus.VS_ISBROKEN;
				}
			}

			return base.Validate();
		}
	}

	/// <summary>
	/// Property names, descriptions and defaults for queue components; the table name slot is
	/// exposed as QueueName.
	/// </summary>
	public class QueueDataConsts
	{
		public const string PROP_OPERATION = "Operation";
		public const string PROP_OPERATION_DESC = "Action you like to perform";

		public const string PROP_TABLENAME = "QueueName"; //Queue name

		public const string PROP_TABLENAME_DESC = "Queue name for this action";
		public const string PROP_TABLENAME_DEFAULT = "";

		public const string PROP_BATCHSIZE = "BatchSize";

		public const string PROP_BATCHSIZE_DESC =
			"Maximum number of rows you like to fetch in a single request.";


		public const string PROP_MAXROWS = "MaxRows";

		public const string PROP_MAXROWS_DESC =
			"Maximum number of rows to get from queue. Keep fetching data from queue until total message count >=MaxRows or response is empty (no message).";

		public const int PROP_MAXROWS_DEFAULT = 0;

		//Visibility Timeout
		public const string PROP_VISIBILITY_TIMEOUT = "VisibilityTimeout";
		public const string PROP_VISIBILITY_TIMEOUT_DESC = "This is message visibility timeout in seconds. Set -1 to use default timeout (default queue level setting). During visibility timeout period message becomes unavailable after you read it so adjust this timeout as per your need. Set timeout to 0 if you want to allow read operation for same message without any wait time. If you set this timout too small then same message might appear back in read operation and it will throw duplicate message error.";
		/// <summary>
		/// -1 keeps the queue's own visibility timeout.
		/// </summary>
		public const int PROP_VISIBILITY_TIMEOUT_DEFAULT = -1; //Default Queue level timeout


		public const string PROP_FETCH_ATTRIBUTES = "FetchAttributes";
		public const string PROP_FETCH_ATTRIBUTES_DESC = "Fetch message attributes.";
		public const bool PROP_FETCH_ATTRIBUTES_DEFAULT = false;

		public const string PROP_ATTRIBUTE_NAMES = "AttributeNames";
		public const string PROP_ATTRIBUTE_NAMES_DESC = "Comma separated list of attribute names (case-sensitive) you like to output in a separate column (one for each attribute) (e.g MyProp1=string,MyProp2=int,MyProp3=double). If you do not include datatype then string type will be assumed (Syntax PropName1[=DATATYPE],PropName2[=DATATYPE]...,PropNameN[=DATATYPE]). Supported datatypes are int, bool, long, date and string. In the output Attr_ will be prefixed automatically.";
		public const string PROP_ATTRIBUTE_NAMES_DEFAULT = "";

		public const string PROP_OUTPUT_ALL_ATTRIBUTE_IN_ONE_COL = "OutputAllAttributes";
		public const string PROP_OUTPUT_ALL_ATTRIBUTE_IN_ONE_COL_DESC = "If this option is set to true then one more column All_Attributes will be generated. It contains JSON for key/value pairs of all attributes.";
		public const bool PROP_OUTPUT_ALL_ATTRIBUTE_IN_ONE_COL_DEFAULT = true;

		public const string PROP_OUTASLOCAL = "OutputDateAsLocalTime";

		public const string PROP_OUTASLOCAL_DESC = "Output any UTC date as Local time.";
		public const bool PROP_OUTASLOCAL_DEFAULT = false;

		public const string PROP_MAX_RETRY_ON_NULL_MSG = "MaxRetryOnNullMessageReceive";
		public const string PROP_MAX_RETRY_ON_NULL_MSG_DESC = "Maximum retry count for NULL message receive before it stops calling read message from queue.";
		public const int PROP_MAX_RETRY_ON_NULL_MSG_DEFAULT = 0;
	}

	/// <summary>
	/// Constant versions of the SqlDataComponentBase property settings, with SingleTable as the
	/// default access mode, plus the column-level IsKey, IsIdentity and ExcludeFromRowCompare
	/// property names.
	/// </summary>
	public class SqlDataConsts
	{
		public const string PROP_OPERATION = "Operation";
		public const string PROP_OPERATION_DESC = "Action you like to perform";

		public const string PROP_ACCESSMODE = "AccessMode";
		public const string PROP_ACCESSMODE_DESC = "AccessMode";
		public const SqlDataAccessMode PROP_ACCESSMODE_DEFAULT = SqlDataAccessMode.SingleTable;

		public const string PROP_TABLENAME = "TableName";
		public const string PROP_TABLENAME_DESC = "Table name. This option only used when AccessMode=Table";
		public const string PROP_TABLENAME_DEFAULT = "";

		public const string PROP_QUERY = "Query";
		public const string PROP_QUERY_DESC = "Query to read data. This option only used when AccessMode=Query";
		public const string PROP_QUERY_DEFAULT = "";

		public const string PROP_MAXROWS = "MaxRows";
		public const string PROP_MAXROWS_DESC = "Maximum number of rows to fetch from source. 0=Unlimited";
		public const int PROP_MAXROWS_DEFAULT = 0;

		public const string PROP_BATCHSIZE = "BatchSize";
		public const string PROP_BATCHSIZE_DESC = "How many rows you want to process in each request.";
		public const int PROP_BATCHSIZE_DEFAULT = 2000;

		public const string PROP_ISKEY = "IsKey";
		public const string PROP_ISKEY_DESC = "Primary Key Column for this table";

		public const string PROP_ISIDENTITY = "IsIdentity";
		public const string PROP_ISIDENTITY_DESC = "Identity column (auto-number) for this table";

		public const string PROP_EXCLUDE_FROM_ROW_COMPARE = "ExcludeFromRowCompare";
		public const string PROP_EXCLUDE_FROM_ROW_COMPARE_DESC = "Exclude column from row compare operations (When Upsert mode is RowCompare and you like to exclude certain columns from the comparison)";
	}
}
