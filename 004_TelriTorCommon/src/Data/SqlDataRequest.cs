/*
 * Describes one SQL read or write: a table name or query text, batch and row limits, metadata
 * options and an optional transaction object. AccessMode and IsQuery mirror each other, and
 * GetCommand uses that choice to build either a text command or a table-direct command.
 * ProcessedRowCount, advanced by IncrementProcessedRows, is compared with MaxRows by the batch and
 * limit helpers, where a MaxRows of 0 or less means there is no limit.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TelriTor.Common.Data
{
	public class SqlDataRequest : RecordsDataRequest
	{
		bool _convertBinaryDataAsByteArray;
		DateParseHandling _dateParseHandling = DateParseHandling.DateTime;
		bool _preferOutputColumns;
		IColumnInfo[] _outputColumns;
		List<IColumnInfo> _hintColumns;
		bool _treatNumericAsDouble;
		bool _continueOnError;
		bool _isMetaDataRequest;
		bool _throwErrorIfNoMeta;
		bool _isMetaDataRequestForInput;
		bool _isWrite;
		object _trn;
		MetaDataScanOptions _metadataScanOptions;

		public SqlDataRequest()
		{
			DateParseHandling = DateParseHandling.DateTime;
			// BatchSize and MaxRows are inherited; each request starts at 200 rows per batch.
			BatchSize = 200;
		}
		public System.Func<string, object> ReadVariableFunc;
		public bool ConvertBinaryDataAsByteArray { get { return _convertBinaryDataAsByteArray; } set { _convertBinaryDataAsByteArray = value; } }
		public DateParseHandling DateParseHandling { get { return _dateParseHandling; } set { _dateParseHandling = value; } }
		public bool PreferOutputColumns { get { return _preferOutputColumns; } set { _preferOutputColumns = value; } }
		public IColumnInfo[] OutputColumns { get { return _outputColumns; } set { _outputColumns = value; } }
		public List<IColumnInfo> HintColumns { get { return _hintColumns; } set { _hintColumns = value; } }
		public bool TreatNumericAsDouble { get { return _treatNumericAsDouble; } set { _treatNumericAsDouble = value; } }
		public bool ContinueOnError { get { return _continueOnError; } set { _continueOnError = value; } }
		public bool IsMetaDataRequest { get { return _isMetaDataRequest; } set { _isMetaDataRequest = value; } }
		public bool ThrowErrorIfNoMeta { get { return _throwErrorIfNoMeta; } set { _throwErrorIfNoMeta = value; } }
		public bool IsMetaDataRequestForInput { get { return _isMetaDataRequestForInput; } set { _isMetaDataRequestForInput = value; } }
		public bool IsWrite { get { return _isWrite; } set { _isWrite = value; } }
		public object Transaction { get { return _trn; } set { _trn = value; } }
		public MetaDataScanOptions MetadataScanOptions
		{
			get { return _metadataScanOptions; }
			set { _metadataScanOptions = value; }
		}

		bool _isQuery;
		string _query;
		SqlDataAccessMode _accessMode;
		SqlDataWriteMode _writeMode;

		/// <summary>
		/// Keeps IsQuery in step: Query sets it true and any other mode sets it false. The IsQuery
		/// setter then stores Table, so a mode other than Query or Table does not persist.
		/// </summary>
		public SqlDataAccessMode AccessMode { get { return _accessMode; } set { _accessMode = value; if (_accessMode == SqlDataAccessMode.Query) IsQuery = true; else IsQuery = false; } }
		public virtual SqlDataWriteMode WriteMode { get { return _writeMode; } set { _writeMode = value; } }
		public bool IsQuery { get { return _isQuery; } set { _isQuery = value; if (_isQuery) _accessMode = SqlDataAccessMode.Query; else _accessMode = SqlDataAccessMode.Table; } }
		public string Query { get { return _query; } set { _query = value; } }
		/// <summary>
		/// A query runs as CommandType.Text with Query; otherwise TableName is used with
		/// CommandType.TableDirect. The returned command is not disposed here.
		/// </summary>
		public IDbCommand GetCommand(IDbConnection conn, int timeout)
		{
			IDbCommand cmd = conn.CreateCommand();
			if (IsQuery)
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = Query;
			}
			else
			{
				cmd.CommandType = CommandType.TableDirect;
				cmd.CommandText = TableName;
			}

			cmd.CommandTimeout = timeout;
			return cmd;
		}

		int _processedRowCount;
		int _progressInterval;

		public int ProcessedRowCount { get { return _processedRowCount; } set { _processedRowCount = value; } }
		public int ProgressInterval { get { return _progressInterval; } set { _progressInterval = value; } }

		bool _previewMode;

		public bool PreviewMode { get { return _previewMode; } set { _previewMode = value; } }

		string _keyFieldName;

		public string KeyFieldName { get { return _keyFieldName; } set { _keyFieldName = value; } }


		/// <summary>
		/// Example: MaxRows 50 with BatchSize 200 gives 50; MaxRows 0 gives 200.
		/// </summary>
		public int AdjustedBatchSize
		{
			get
			{
				if (MaxRows > 0)
				{
					if (MaxRows < BatchSize)
						return MaxRows;
				}
				return BatchSize;
			}
		}

		/// <summary>
		/// Returns -1 when there is no limit. Example: MaxRows 500 after 450 rows gives 50, and the
		/// result turns negative if more rows than MaxRows have been counted.
		/// </summary>
		public int RemainingRows
		{
			get
			{
				if (MaxRows <= 0)
					return -1;

				return MaxRows - ProcessedRowCount;
			}
		}


		public void IncrementProcessedRows()
		{
			ProcessedRowCount++;
		}

		public bool IsMaxRowReached()
		{
			if (MaxRows > 0)
				return ProcessedRowCount >= MaxRows; 

			return false;
		}

		/// <summary>
		/// Example: with MaxRows 500, 400 rows processed and BatchSize 200, only 100 rows remain,
		/// so the result is true; it is false when there is no limit or BatchSize is 0.
		/// </summary>
		public bool IsBatchSizeChangeNeeded()
		{
			return BatchSize > 0 && MaxRows > 0 && MaxRows - ProcessedRowCount < BatchSize;
		}

		bool _includeExtendedMetadata;
		public bool IncludeExtendedMetadata { get { return _includeExtendedMetadata; } set { _includeExtendedMetadata = value; } }

		ILogger _logger;
		/// <summary>
		/// A ConsoleLogger is created on first read if none was assigned; after null is assigned,
		/// the next read creates a new one.
		/// </summary>
		public ILogger Logger
		{
			get
			{
				if (_logger == null)
					_logger = new ConsoleLogger();
				return _logger;
			}
			set
			{
				_logger = value;
			}
		}

	}
}
