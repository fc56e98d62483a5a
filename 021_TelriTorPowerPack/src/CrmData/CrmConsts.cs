/*
 * Names, descriptions and defaults for properties shared by the CRM components, grouped per
 * property as name, _DESC and _DEFAULT constants. The descriptions are user-facing text, and
 * limits they mention, such as the thread range, are not checked by these constants. CrmDataConsts
 * holds the column name that the destination outputs treat specially.
 */
using TelriTor.Common.Data;
using TelriTor.Crm;

namespace TelriTor.PowerPack.CrmData
{
    public class CrmConsts
    {
        /// <summary>
        /// Bulk mode is off by default; per the parallel-processing descriptions, turning it on
        /// makes EnableParallelProcessing and MaxParallelThreads ignored.
        /// </summary>
        public const string PROP_ENABLE_BULKMODE = "EnableBulkApiMode";
        public const string PROP_ENABLE_BULKMODE_DESC = "Enable BULK API mode for large amount of data read / write. This mode may be slower for smaller set of data but if you have large amount of data then choose this mode to speedup data read/write operations.";
        public const bool PROP_ENABLE_BULKMODE_DEFAULT = false;
        public const string PROP_OPERATION = "Operation";
        public const string PROP_OPERATION_DESC = "Action you like to perform";
        public const string PROP_IGNORE_FIELDS_IF_NULL = "IgnoreFieldsIfInputNull";

        /// <summary>
        /// Pairs with the field list below: while this stays false, every null input sets its
        /// target to null and the list has no effect.
        /// </summary>
        public const string PROP_IGNORE_FIELDS_IF_NULL_DESC =
            "Set this option to True if you wish to ignore fields if input value is NULL. By default target field is set to NULL if input value is NULL.";

        public const bool PROP_IGNORE_FIELDS_IF_NULL_DEFAULT = false;

        public const string PROP_FIELDS_TO_SET_NULL_IF_INPUT_IS_NULL = "FieldsToSetNullIfInputNull";

        /// <summary>
        /// Example: with IgnoreFieldsIfInputNull=True and two fields listed, a null input for
        /// either of those fields still sets it to null, while null inputs for other fields are
        /// ignored.
        /// </summary>
        public const string PROP_FIELDS_TO_SET_NULL_IF_INPUT_IS_NULL_DESC =
            "Comma separated CRM entity field names which you like to set as NULL when input value is NULL. This option is ignored if IgnoreFieldsIfInputNull is not set to True.";

        public const string PROP_FIELDS_TO_SET_NULL_IF_INPUT_IS_NULL_DEFAULT = "";

        public const string PROP_ACCESSMODE = "AccessMode";
        public const string PROP_TABLENAME = "TableName";
        /// <summary>
        /// TableName has separate source and destination descriptions; on the source side it
        /// applies only when AccessMode=Table, as Query applies only when AccessMode=Query.
        /// </summary>
        public const string PROP_TABLENAME_DESC_SRC = "Source object name from where you want to read data. This option only used when AccessMode=Table";
        public const string PROP_TABLENAME_DESC_DEST = "Target object name where you want like to write data.";
        public const string PROP_TABLENAME_DEFAULT = "";
        public const string PROP_QUERY = "Query";
        public const string PROP_QUERY_DESC = "Crm query to read data. This option only used when AccessMode=Query";
        public const string PROP_QUERY_DEFAULT = "";
        public const string PROP_MAXROWS = "MaxRows";
        /// <summary>
        /// Zero, the default, means no row limit.
        /// </summary>
        public const string PROP_MAXROWS_DESC = "Maximum number of rows to fetch from source. 0=Unlimited";
        public const int PROP_MAXROWS_DEFAULT = 0;
        /// <summary>
        /// Only the name is defined here; the default and description arrive through the
        /// batchSizeDefault and batchSizeDesc constructor arguments of the component bases.
        /// </summary>
        public const string PROP_BATCHSIZE = "BatchSize";

        public const string PROP_ENABLE_PARALLEL = "EnableParallelProcessing";
        public const string PROP_ENABLE_PARALLEL_DESC = "Enables sending requests using multiple threads to speed up processing. Try to adjust MaxParallelThreads property to test performance gain. This property is ignored if you EnableBulkMode=true.";
        public const bool PROP_ENABLE_PARALLEL_DEFAULT = false;
        public const string PROP_MAX_THREADS = "MaxParallelThreads";
        /// <summary>
        /// The default of 5 lies inside the 1 to 40 range the description states.
        /// </summary>
        public const string PROP_MAX_THREADS_DESC = "Max Parallel Threads to use to process requests. This property is only valid if you set EnableParallelProcessing=True. Valid values are 1 to 40. This property is ignored if you EnableBulkMode=true.";
        public const int PROP_MAX_THREADS_DEFAULT = 5;
        public const string PROP_INCLUDE_DELETED = "IncludeDeleted";
        public const string PROP_INCLUDE_DELETED_DESC = "Set this to true if you want to read deleted records";
        public const bool PROP_INCLUDE_DELETED_DEFAULT = false;

        public const string PROP_INPUT_DATE_CONVERSION_MODE = "InputDateTimeConversionMode";

        public const string PROP_INPUT_DATE_CONVERSION_MODE_DESC =
            "Specifies how to convert input date/time string / variable values (For query mode only)";

        /// <summary>
        /// The two defaults run in opposite directions: input values go from local time to UTC, and
        /// output values come back from UTC to local time.
        /// </summary>
        public const DateTimeConversionMode PROP_INPUT_DATE_CONVERSION_MODE_DEFAULT = DateTimeConversionMode.LocalToUtc;
        public const string PROP_OUTPUT_DATE_CONVERSION_MODE = "OutputDateTimeConversionMode";

        public const string PROP_OUTPUT_DATE_CONVERSION_MODE_DESC =
            "Specifies how to convert output date/time coming from source (e.g. If CRM is sending date in UTC you may automatically convert it to Local DateTime using this option)";

        public const DateTimeConversionMode PROP_OUTPUT_DATE_CONVERSION_MODE_DEFAULT = DateTimeConversionMode.UtcToLocal;
        /// <summary>
        /// Only the name is shared; SfConsts supplies its description and empty default.
        /// </summary>
        public const string PROP_UPSERT_KEY_FIELD = "UpsertKeyField";
    }

    /// <summary>
    /// Names of columns the CRM components keep for themselves.
    /// </summary>
    public static class CrmDataConsts
    {
        /// <summary>
        /// The system primary key reference column, kept out of the result outputs.
        /// </summary>
        public const string COL_SYSPK_REF_ID = "SysPkRefId";
    }
}
