/*
 * Holds the property keys, help texts and defaults shared by the NoSQL adapters, so a setting is
 * created and later read back under one key with one default. Each setting has a name constant,
 * and most also have matching _DESC and _DEFAULT constants. The string value, not the C#
 * identifier, is the key a component stores and looks up, and in several places the two differ.
 */
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Parser.Query;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter
{
    public class NoSQLConsts
    {
        /// <summary>
        /// The default of 0 means no wait is added between requests.
        /// </summary>
        public const string PROP_REQUEST_DELAY = "RequestDelay";
        public const string PROP_REQUEST_DELAY_DESC = "Delay time in milliseconds. This is time to wait before sending next request. This is useful to throttle requests/second. Sometimes server allows x requests/seconds and if you send more requests it may throw error. This setting will help you to slow down.";
        public const int PROP_REQUEST_DELAY_DEFAULT = 0;

        public const string PROP_PARALLEL_THREADS = "ParallelThreads";
        public const string PROP_PARALLEL_THREADS_DESC = "";
        public const int PROP_PARALLEL_THREADS_DEFAULT = 4;

        public const string PROP_LOAD_OPTIONS = "LoadOptions";
        public const string PROP_ENABLE_CUSTOM_LOOKUP_QUERY = "EnableCustomLookupQuery";
        public const bool PROP_ENABLE_CUSTOM_LOOKUP_QUERY_DEFAULT = false;

        /// <summary>
        /// The stored key is ColumnsForLookup, although the identifier says join columns. The value
        /// is a comma-separated, case-sensitive list that is empty by default. Its description says
        /// it is ignored for Insert and Reload.
        /// </summary>
        public const string PROP_JOIN_COLUMNS = "ColumnsForLookup";
        public const string PROP_JOIN_COLUMNS_DEFAULT = "";
        public const string PROP_JOIN_COLUMNS_DESC = "Comma separated list of target column names which can be used to lookup existing column on target for selected Operation (Only used when you specify operation other than Insert or Reload). Column names are case sensitive.";

        public const string COL_RAW_DOCUMENT = "__DOCUMENT__";
        /// <summary>
        /// A transform's own input column, never exposed as an output or external column.
        /// </summary>
        public const string COL_INPUT = "InputCol";
        /// <summary>
        /// PartitionKey and RowKey are the two key properties every Azure Table Storage entity
        /// carries, so these strings must match the service's names exactly.
        /// </summary>
        public const string AzurePartionKeyName = "PartitionKey";
        public const string AzureRowKeyName = "RowKey";

        public const string PROP_TABLE_NAME = "TableName";
        public const string PROP_TABLE_NAME_DESC = "Table name from where you want to read data";
        public const string PROP_TABLE_NAME_DEFAULT = "";

        public const string PROP_COL_MANUALLYADDED = "ManuallyAdded";
        public const string PROP_COL_MANUALLYADDED_DESC = "This flag indicates column is locked so it doesn't refresh datatype automatically or column is manually added by user rather than auto detect";

        public const string PROP_ACCESS_MODE = "AccessMode";
        public const string PROP_ACCESS_MODE_DESC = "Indicates Access Mode of data (e.g. Table or Sql Query)";
        public const DataAccessMode PROP_ACCESS_MODE_DEFAULT = DataAccessMode.Table;
        /// <summary>
        /// The stored key is SqlCommand. Its description says the query is ignored in Table access
        /// mode, and Table is the default mode.
        /// </summary>
        public const string PROP_QUERY = "SqlCommand";
        public const string PROP_QUERY_DESC = "Specifies SQL query to access data. This setting is ignored when access mode is set to Table.";
        public const string PROP_QUERY_DEFAULT = "";

        public const string PROP_BATCHSIZE = "BatchSize";
        public const string PROP_BATCHSIZE_DESC = "Indicates how many records are process in a single request. Setting this value to 0 will extract all records in single request.";

        /// <summary>
        /// The default is 500 records per request; the description defines 0 as extracting all
        /// records in one request.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 500;

        public const string PROP_DEST_OPERATION = "Operation";
        public const string PROP_DEST_OPERATION_DESC = "Specifies operation for destination data load (e.g. Insert, Reload etc). Default operation is Insert (data always appended to target).";
        public const DestinationOperation PROP_DEST_OPERATION_DEFAULT = DestinationOperation.Insert;
    }
}
