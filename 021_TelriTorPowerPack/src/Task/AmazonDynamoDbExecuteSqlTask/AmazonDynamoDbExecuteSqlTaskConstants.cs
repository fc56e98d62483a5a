/*
 * Holds fixed identity and help constants for an Amazon DynamoDB statement-running task. It also
 * defines enums that choose how a statement's result is returned and where the statement text
 * comes from. None of these members holds state.
 */
namespace TelriTor.PowerPack.Task.AmazonDynamoDbExecuteSqlTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDbExecuteSqlTask";
        public const string CLASSNAME = "AmazonDynamoDbExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB ExecuteSql Task";
        public const string CONTACT_INFO = "Amazon DynamoDB ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonDynamoDbExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonDynamoDbExecuteSqlTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Amazon DynamoDB ExecuteSql Task can be used to run commands against dynamodb (e.g. create/drop table, update record, delete record, insert record. You can also retrieve query result and store into variable.";
    }

    /// <summary>
    /// Explicit values skip 3. default(ExecuteSqlResultsetType) is 0, which is None, and casting an
    /// unlisted number such as 3 gives an unnamed value.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None = 0,
        FullResultset = 1,
        SingleValue = 2,
        RawResult = 4
    }

    /// <summary>
    /// An uninitialized field of this type holds 0, which is DirectValue.
    /// </summary>
    public enum SqlStatementSourceType
    {
        DirectValue = 0,
        Variable = 1
    }
}
