using JsonConsts = TelriTor.PowerPack.Adapter.JsonSource.Consts;

namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Property descriptions and messages of the NoSQL source and destination components (written
    /// from NoSQLComponentBase, which reads them). The descriptions are the ones NoSQLConsts and the
    /// JSON Source give for the same properties.
    /// </summary>
    internal static class ResComponentMetaData
    {
        public const string TableName = NoSQLConsts.PROP_TABLE_NAME_DESC;
        public const string QueryPropertyDesc = NoSQLConsts.PROP_QUERY_DESC;
        public const string OdbcDestAccessMode = NoSQLConsts.PROP_ACCESS_MODE_DESC;
        public const string DestinationOperation = NoSQLConsts.PROP_DEST_OPERATION_DESC;
        public const string KeyColumns = NoSQLConsts.PROP_JOIN_COLUMNS_DESC;
        public const string OutputModePropName = JsonConsts.PROP_OUTPUT_MODE_DESC;
        public const string IndentPropName = JsonConsts.PROP_INDENT_OUTPUT_DESC;
        public const string DateFormatStringPropName = JsonConsts.PROP_DATEFORMATSTRING_DESC;
        public const string DateParseHandlingPropName = JsonConsts.PROP_DATEPARSEHANDLING_DESC;
        public const string FloatParseHandlingPropName = JsonConsts.PROP_FLOATPARSEHANDLING_DESC;

        public const string MissingConnectionError = "Connection is not set for this component";
        public const string ConnectionAssignError = "Failed to acquire connection: ";
        public const string TableEmpty = "Table name is not set";
        public const string QueryEmpty = "Query is not set";
        public const string QueryToBeExecuted = "Reading from table or query: ";
        public const string UnSupportedOperationError_Args = "Operation {0} is not supported by this component. Supported operations: {1}";
        public const string KeyColsMissingError_Suffix = " operation needs key columns: map at least one input column used for the lookup.";
        public const string KeyColsMissingError_Suffix2 = " operation needs the lookup columns: set " + NoSQLConsts.PROP_JOIN_COLUMNS + " or map the document column.";
        public const string DeleteKeyColsMissingError_Suffix = " operation needs key columns: map the key columns or the document column.";
        public const string MappingMissingError_Args = "No input column is mapped. {0}";
        public const string UpdateMappingMissingError_Format = "Map the document column or at least one other column to update.";
        public const string MixedMappingWarning_J = "Column {0} is mapped together with other columns: the document in {0} is loaded and the other columns are ignored.";
        public const string MixedMappingWarning_D = "Column {0} is mapped together with other columns: the delete takes its keys from the document in {0}.";
        public const string InfoTruncating = "Truncating table ";
        public const string InfoTruncating_Mid = " before operation ";
        public const string InfoTruncating_Suffix = "...";
        public const string InfoTruncated = "Table truncated. Time taken: ";
    }

    /// <summary>
    /// Names of the component's own design-time inputs (written from NoSQLComponentBase, which
    /// reads them): a lookup list (ColumnsForLookup) that names the runtime connection input takes
    /// its keys from the document column.
    /// </summary>
    internal static class SdkComponent
    {
        internal static class InitInfo
        {
            public const string RuntimeconnectionInputName = "RuntimeConnectionInput";
        }
    }
}
