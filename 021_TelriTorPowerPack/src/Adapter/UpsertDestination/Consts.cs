/*
 * Collects the fixed facts the upsert destination component publishes about itself: the SSIS
 * component type, version, names, icon and editor type used by its registration attribute, plus a
 * few capability flags. Each custom property comes as a name, a user-facing description and a
 * default. The description strings also record how options interact, such as which actions the
 * insert, update and delete flags apply to.
 */
using System;
using System.Linq;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.UpsertDestination
{
    /// <summary>
    /// C# copies const values into each assembly that reads them at compile time, so a changed
    /// value reaches another assembly only after that assembly is rebuilt.
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// Passed as CurrentVersion to the pipeline component attribute; SSIS compares it with the
        /// version saved in a package and calls the component's upgrade path when the saved one is
        /// lower.
        /// </summary>
        public const int CUR_VERSION = 5;

        /// <summary>
        /// Must be const rather than static readonly because attribute arguments must be
        /// compile-time constants; the same value also goes to the base constructor.
        /// </summary>
        public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://docs.example/links/?id=ssis_powerpack_help&src=UpsertDestination";

        public const string CLASSNAME = "UpsertDestination";
        public const string DISPLAY_NAME_BASE = "Upsert Destination (Insert, Update, Delete)";
        public const string DESCRIPTION = "Upsert destination can be used for bulk insert / update / delete (i.e. Merge) based on matching source and target records in MS SQL Server, PostgreSql, Amazon Redshift database.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Upsert Destination (Insert, Update, Delete)";
        public const string CONTACT_INFO = "Upsert Destination (Insert, Update, Delete); Example Vendor (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.UpsertDestination.ico";
        /// <summary>
        /// Assembly-qualified type name that the SSIS designer resolves to open the component's
        /// editor. The assembly name, version and public key token must match the deployed UI
        /// assembly exactly, or the editor cannot load.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.UpsertDestination.UpsertDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// These four flags are static readonly and do not appear in the attribute; they reach the
        /// component only as base-constructor arguments, in this order.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string PROP_RUNTIMECONNECTION = "DB-CONNECTION";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type (allowed ADO.NET:SQL, ZS-POSTGRESQL, ZS-AWS-REDSHIFT)";

        public const string ERR_OUTPUT_NAME = "UpsertDestination Error Output";

        public const string PROP_TABLENAME = "TableName";
        public const string PROP_TABLENAME_DESC = "Target table name where you like insert, update or delete records";
        public const string PROP_TABLENAME_DEFAULT = "";

        public const string PROP_BATCHSIZE = "BatchSize";
        public const string PROP_BATCHSIZE_DESC = "Commit batch size (0=Commit once all source rows are consumed). You can Change Batch Size to commit in smaller chunks too if error handling needed.";
        /// <summary>
        /// The default 0 is the value the description singles out: one commit after all source rows
        /// are consumed. A value such as 5000 would commit in chunks of that size instead.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 0;

        public const string PROP_DBTYPE_DESC = "Database engine type (e.g. MS SQL Server, Oracle)";
        public const DbEngineType PROP_DBTYPE_DEFAULT = DbEngineType.SQLServer;

        /// <summary>
        /// By their descriptions, the insert, update and delete flags apply only to Sync or Upsert.
        /// Since PROP_ACTION_DEFAULT is Upsert, a newly added component is set to insert and update
        /// but not to delete.
        /// </summary>
        public const string PROP_ENABLE_UPDATE = "EnableUpdate";
        public const string PROP_ENABLE_UPDATE_DESC = "UPDATE source rows to target if they exist in target table (Only for Sync or Upsert Action)";
        public const bool PROP_ENABLE_UPDATE_DEFAULT = true;

        public const string PROP_RECREATE_META_IGNORE_CASE = "ReCreateMetadataIgnoreCase";
        public const string PROP_RECREATE_META = "ReCreateMetadata";
        public const bool PROP_RECREATE_META_DEFAULT = true;

        public const string PROP_ENABLE_INSERT = "EnableInsert";
        public const string PROP_ENABLE_INSERT_DESC = "INSERT source rows to target if they don't exist in target table (Only for Sync or Upsert Action)";
        public const bool PROP_ENABLE_INSERT_DEFAULT = true;

        public const string PROP_ENABLE_DELETE = "EnableDelete";
        public const string PROP_ENABLE_DELETE_DESC = "DELETE target rows if missing in source (Only for Sync or Upsert Action)";
        public const bool PROP_ENABLE_DELETE_DEFAULT = false;

        public const string PROP_CUSTOM_TEMP_TABLE = "CustomTempTableName";
        public const string PROP_CUSTOM_TEMP_TABLE_DESC = "User defined Temp table to hold source result before final merge. This table is truncated before each data load. Unlike auto temp table, custom temp table is not dropped after process is finished.";
        public const string PROP_CUSTOM_TEMP_TABLE_DEFAULT = "";

        public const string PROP_ACTION = "Action";
        public const string PROP_ACTION_DESC = "Action you like to perform (e.g. Upsert, Insert, Update, Delete or Sync)";

        public const MergeMode PROP_ACTION_DEFAULT = MergeMode.Upsert;

        public const string PROP_ROW_COMPARE_MODE = "RowCompareMode";
        public const string PROP_ROW_COMPARE_MODE_DESC = "Defines how to check for modified row for Update Action. Default is check by Key match (Update all rows which exists on target by matching Keys from source and target).";
        /// <summary>
        /// Key is the default, which per its description updates every target row whose keys match
        /// a source row, whether or not other columns differ.
        /// </summary>
        public const RowCompareMode PROP_ROW_COMPARE_MODE_DEFAULT = RowCompareMode.Key;

        public const string PROP_ENABLE_LAST_UPDATEDON = "EnableLastUpdatedOn";
        public const string PROP_ENABLE_LAST_UPDATEDON_DESC = "Enables writing row update date/time to the selected target column if row is updated.";
        public const bool PROP_ENABLE_LAST_UPDATEDON_DEFAULT = false;

        public const string PROP_ENABLE_CREATEDON = "EnableCreatedOn";
        public const string PROP_ENABLE_CREATEDON_DESC = "Enables writing row create date/time to the selected target column if row is inserted.";
        public const bool PROP_ENABLE_CREATEDON_DEFAULT = false;

        /// <summary>
        /// Per the description, a mapped source column takes precedence over the automatic
        /// timestamp. The timestamp is written only when a column name is set here.
        /// </summary>
        public const string PROP_COLUMN_FOR_LAST_UPDATED_ON = "ColumnForLastUpdatedOn";
        public const string PROP_COLUMN_FOR_LAST_UPDATED_ON_DESC = "Indicates target table column name which you like to set for row update action date/time. After row update this column will be updated automatically with the current date/time (only if you set column name here). If you map this column from source input then it takes precedence.";
        public const string PROP_COLUMN_FOR_LAST_UPDATED_ON_DEFAULT = "";

        public const string PROP_COLUMN_FOR_CREATED_ON = "ColumnForCreatedOn";
        public const string PROP_COLUMN_FOR_CREATED_ON_DESC = "Indicates target table column name which you like to set for row create action date/time. After row insert this column will be updated automatically with the current server date/time (only if you set column name here). If you map this column from source input then it takes precedence.";
        public const string PROP_COLUMN_FOR_CREATED_ON_DEFAULT = "";

        public const string PROP_CUSTOM_TABLE_HINTS = "CustomTableHints";

        /// <summary>
        /// {none} is a literal marker distinct from blank. Blank selects the engine's default
        /// hints, while {none} asks for no hints, so code handling this value must not treat the
        /// two alike.
        /// </summary>
        public const string PROP_CUSTOM_TABLE_HINTS_DESC = "Custom hints for merge if supported by database engine. E.g. in SQL Server you can issue WITH (TABLOCK) hint if you dont want to lock target table during merge operation allowing other processes to access it while merge is performed. Leaving this value blank will use system default hints (i.e. WITH (HOLDLOCK) for MS SQL and blank for other engines). If you do not wish to use any hints then enter {none}";
        public const string PROP_CUSTOM_TABLE_HINTS_DEFAULT = "";

        /// <summary>
        /// The three command properties accept the same placeholders. By their descriptions, the
        /// pre-execute command runs before loading, the temp post-execute command runs after the
        /// temp table is filled and before the merge, and the post-execute command runs after the
        /// target is updated.
        /// </summary>
        public const string PROP_PREEXECUTE_COMMAND = "PreExecuteCommand";
        public const string PROP_PREEXECUTE_COMMAND_DESC = "SQL command you like to execute before starting load in target table (e.g. DROP INDEX on target). Along with variable placeholders, you can also use special placeholders [%target_table%], [%temp_table%] and [%target_keys%]";
        public const string PROP_PREEXECUTE_COMMAND_DEFAULT = "";

        public const string PROP_POSTEXECUTE_COMMAND = "PostExecuteCommand";

        public const string PROP_POSTEXECUTE_COMMAND_DESC
            = "SQL command you like to execute at the end once target table is update (e.g. REBUILD or CREATE INDEX on target table). Along with variable placeholders, you can also use special placeholders [%target_table%], [%temp_table%] and [%target_keys%]";

        public const string PROP_POSTEXECUTE_COMMAND_DEFAULT = "";

        public const string PROP_TEMP_POSTEXECUTE_COMMAND = "TempPostExecuteCommand";

        public const string PROP_TEMP_POSTEXECUTE_COMMAND_DESC
            =
            "SQL command you like to execute after source data is loaded into temp table. For example you can use this option to issue Custom SQL to delete duplicate rows from Staging Table right before final merge. This command is executed before issuing final merge on target table. Along with variable placeholders, you can also use special placeholders [%target_table%], [%temp_table%] and [%target_keys%]";

        public const string PROP_TEMP_POSTEXECUTE_COMMAND_DEFAULT = "";

        public const string PROP_DUPLICATE_REMOVAL_MODE = "DuplicateRemovalMode";
        public const string PROP_DUPLICATE_REMOVAL_MODE_DESC = "Specifies what to do if you encounter duplicate records in source data. You can use first row in the group or keep last row or throw error.";
        /// <summary>
        /// Default None; per the description, the other modes keep the first row of a duplicate
        /// group, keep the last row, or raise an error.
        /// </summary>
        public const DuplicateRemovalMode PROP_DUPLICATE_REMOVAL_MODE_DEFAULT = DuplicateRemovalMode.None;


        public const string PROP_DUPLICATE_ORDERBY = "DuplicateOrderBy";
        public const string PROP_DUPLICATE_ORDERBY_DESC
            = "Specifies field name based on Duplicate record is sorted. You can enter one or more columns based on you like sorting (e.g. col1 asc, col2 desc, upper(col3) desc). If you do not specify anything then default sort is based on Key field(s). By default UI will warn you if you enter custom value. If you do not wish to be prompted on the UI for custom expression then you can enter /*NO-PROMPT*/ anywhere in the value (e.g. LastUpdated DESC /*NO-PROMPT*/)";
        public const string PROP_DUPLICATE_ORDERBY_DEFAULT = "";



    }
}
