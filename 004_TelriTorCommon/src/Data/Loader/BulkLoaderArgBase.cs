using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;

namespace TelriTor.Common.Data.Loader
{
    /// <summary>
    /// Options for bulk loading and merging rows into a destination table through a temp table.
    /// </summary>
    public abstract class BulkLoaderArgBase : IBulkLoaderArg
    {
        protected BulkLoaderArgBase()
        {
            // Insert and update are on by default; delete is off until set.
            Insert = true;
            Update = true;
        }

        private int notifyAfter = 50000;


        /// <summary>
        /// Determines how we compare each column of candidate row with target row
        /// </summary>
        private RowCompareMode _rowCompareMode;
        public RowCompareMode RowCompareMode { get { return _rowCompareMode; } set { _rowCompareMode = value; } }


        /// <summary>
        /// Applies only when RowCompareMode is set to UseIncludedColumns
        /// </summary>
        private List<string> _includeCompareColumns;
        public List<string> IncludeCompareColumns { get { return _includeCompareColumns; } set { _includeCompareColumns = value; } }

        /// <summary>
        /// Applies only when RowCompareMode is set to UseExcludedColumns
        /// </summary>
        private List<string> _excludeCompareColumns;
        public List<string> ExcludeCompareColumns { get { return _excludeCompareColumns; } set { _excludeCompareColumns = value; } }

        /// <summary>
        /// Determines to set column LastUpdatedOn to Current Date when Target CurrentRow Updated
        /// </summary>
        private bool _enableLastUpdatedOn;
        public bool EnableLastUpdatedOn { get { return _enableLastUpdatedOn; } set { _enableLastUpdatedOn = value; } }


        /// <summary>
        /// Name of Column to update with Current Date after updating target row
        /// </summary>
        private string _columnLastUpdatedOn;
        public string ColumnLastUpdatedOn { get { return _columnLastUpdatedOn; } set { _columnLastUpdatedOn = value; } }


        /// <summary>
        /// Determines to set value of column CreatedOn to Current Date after Inserting new row
        /// </summary>
        private bool _enableColumnCreatedOn;
        public bool EnableColumnCreatedOn { get { return _enableColumnCreatedOn; } set { _enableColumnCreatedOn = value; } }

        /// <summary>
        /// Name of Column to update with Current Date after Inserting new row
        /// </summary>
        private string _columnCreatedOn;
        public string ColumnCreatedOn { get { return _columnCreatedOn; } set { _columnCreatedOn = value; } }


        /// <summary>
        /// Determines how update/insert should work
        /// </summary>
        private MergeMode _action;
        public MergeMode Action { get { return _action; } set { _action = value; } }


        /// <summary>
        /// Temp Table name to use for merge operation
        /// </summary>
        private string _tempTableName;
        public string TempTableName { get { return _tempTableName; } set { _tempTableName = value; } }

        /// <summary>
        /// Temp Table index name to use for merge operation
        /// </summary>
        public string TempTableIndexName
        {
            get
            {
                if (string.IsNullOrEmpty(TempTableName))
                    return null;

                // Dots are removed and double quotes become underscores so a schema-qualified or
                // quoted name can be used as an index name, e.g. "dbo"."T" gives _dbo__T_.
                return TempTableName.Replace(".", "").Replace(@"""", "_");
            }
        }

        /// <summary>
        /// Temp Table name to use for merge operation
        /// </summary>
        public string TempTableNameForOut
        {
            get
            {
                if (string.IsNullOrEmpty(TempTableName))
                    return null;

                // Output table name is the temp name plus "_FINAL"; null when no temp name is set.
                return TempTableName + "_FINAL";
            }
        }


        /// <summary>
        /// Type of DB Connection to use
        /// </summary>
        private DbEngineType _dbEngineType;
        public DbEngineType DbEngineType { get { return _dbEngineType; } set { _dbEngineType = value; } }


        /// <summary>
        /// Command to execute Before Update process for target table
        /// </summary>
        private string _preExecuteCommand;
        public string PreExecuteCommand { get { return _preExecuteCommand; } set { _preExecuteCommand = value; } }

        /// <summary>
        /// Command to execute After Update process for target table
        /// </summary>
        private string _postExecuteCommand;
        public string PostExecuteCommand { get { return _postExecuteCommand; } set { _postExecuteCommand = value; } }

        /// <summary>
        /// Command to execute After Update process for temp table
        /// </summary>
        private string _tempPostExecuteCommand;
        public string TempPostExecuteCommand { get { return _tempPostExecuteCommand; } set { _tempPostExecuteCommand = value; } }

        /// <summary>
        /// Command to append to end of merge query
        /// </summary>
        private string _customTableHints;
        public string CustomTableHints { get { return _customTableHints; } set { _customTableHints = value; } }


        /// <summary>
        /// Always true; no setter exists.
        /// </summary>
        public bool EnableUpsertMode { get { return true; } } //Currently Always on


        private bool _insert;
        private bool _update;
        private bool _delete;
        /// <summary>
        /// Perform Insert
        /// </summary>
        public bool Insert
        {
            get
            {
                // The merge mode overrides the stored flag: Delete and Update modes never insert.
                if (Action == MergeMode.Delete || Action == MergeMode.Update)
                    return false;

                return _insert;
            }
            set { _insert = value; }
        }

        private ILogger _logger;

        public ILogger Logger
        {
            get
            {
                // Created lazily so a logger is always available even if none was assigned.
                if (_logger == null)
                    _logger = new ConsoleLogger();

                return _logger;
            }
            set { _logger = value; }
        }

        /// <summary>
        /// Perform Update
        /// </summary>
        public bool Update
        {
            get
            {
                // Delete mode never updates, Update mode always does; other modes use the stored
                // flag.
                if (Action == MergeMode.Delete)
                    return false;

                if (Action == MergeMode.Update)
                    return true;

                return _update;
            }
            set { _update = value; }
        }

        /// <summary>
        /// Perform Delete
        /// </summary>
        public bool Delete
        {
            get
            {
                // Update and Insert modes never delete, Delete mode always does; other modes use
                // the stored flag.
                if (Action == MergeMode.Update || Action == MergeMode.Insert)
                    return false;

                if (Action == MergeMode.Delete)
                    return true;

                return _delete;
            }
            set { _delete = value; }
        }



        private bool _outputProcessed;

        /// <summary>
        /// Should we capture the primary keys that we are updating or inserting?
        /// </summary>
        public bool OutputProcessed
        {
            get { return _outputProcessed; }
            set { _outputProcessed = value; }
        }



        private bool _outputSaveToTable;
        /// <summary>
        /// Export ProcessedKeys to Temporary Table?
        /// </summary>
        public bool OutputSaveToTable
        {
            get { return _outputSaveToTable; }
            set { _outputSaveToTable = value; }
        }

        private bool _outputOnlyKeys;
        public bool OutputOnlyKeys
        {
            get { return _outputOnlyKeys; }
            set { _outputOnlyKeys = value; }
        }


        private List<string> _keyColumns;
        public List<string> KeyColumns
        {
            get { return _keyColumns; }
            set { _keyColumns = value; }
        }

        /// <summary>
        /// Default batch size matches the default notification interval of 50000 rows.
        /// </summary>
        private int _batchSize = 50000;

        /// <summary>
        /// Number of rows to send as a batch to server
        /// </summary>
        public int BatchSize
        {
            get { return _batchSize; }
            set { _batchSize = value; }
        }

        private bool _performRowByRowOnError = false;

        public bool PerformRowByRowOnError
        {
            get { return _performRowByRowOnError; }
            set { _performRowByRowOnError = value; }
        }

        private ISqlDataConnection _writerConnection;

        public ISqlDataConnection WriterConnection
        {
            get { return _writerConnection; }
            set { _writerConnection = value; }
        }

        private IDbConnection _connection;

        public IDbConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }


        private string _destinationTableName;

        public string DestinationTableName
        {
            get { return _destinationTableName; }
            set { _destinationTableName = value; }
        }


        public int NotifyAfter
        {
            get { return notifyAfter; }
            set { notifyAfter = value; }
        }

        private List<DbColumnInfo> _columns;

        public List<DbColumnInfo> Columns
        {
            // Read-only; assigned only through SetColumns, which also marks key columns.
            get { return _columns; }
           
        }



        public string ReplaceSpecialPlaceholder(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;

            // Placeholders are substituted only when "{{" appears; {{TEMP_KEYS}} becomes the key
            // columns joined by commas, so KeyColumns must be set when it is used.
            if (s.Contains("{{"))
            {
                s = s.Replace("{{TEMP_KEYS}}", string.Join(",", this.KeyColumns.ToArray()))
                    .Replace("{{TEMP}}", this.TempTableName)
                    .Replace("{{DEST}}", this.DestinationTableName);
            }

            return s;
            
        }
        public void SetColumns(List<DbColumnInfo> columns)
        {
            this._columns = columns;

            if (this.KeyColumns != null)
                if (KeyColumns.Count > 0)
                {
                    // Key names must be unique, since duplicates make ToDictionary throw; matching
                    // is case-sensitive.
                    var keyHashSet = KeyColumns.ToDictionary(k => k, k => k);

                    // Columns not in KeyColumns keep their existing IsKey value rather than being
                    // reset.
                    foreach (var column in columns)
                    {
                        if (keyHashSet.ContainsKey(column.Name))
                        {
                            column.IsKey = true;
                        }
                    }
                }

            // With OutputOnlyKeys only the key columns are output, else every column.
            if (columns != null)
                foreach (var column in columns)
                    column.OutputSourceColumn = !OutputOnlyKeys || column.IsKey;
        }
    }
}
