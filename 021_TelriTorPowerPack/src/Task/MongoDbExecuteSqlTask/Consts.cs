/*
 * Enums and identity constants for the MongoDB command task. These enums share names with the
 * Redshift and PostgreSQL ones but are separate types in their own namespace, so values move
 * between them only by cast.
 */
namespace TelriTor.PowerPack.Task.MongoDbExecuteSqlTask
{
    public enum SqlStatementSourceType
    {
        DirectValue, Variable
    }

    /// <summary>
    /// The explicit values are 0, 1, 2 and 4, leaving 3 unassigned. RawResult is the only member
    /// that the Redshift and PostgreSQL versions lack.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None = 0,
        FullResultset = 1,
        SingleValue = 2,
        RawResult = 4
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=MongoDbExecuteSqlTask";
        public const string CLASSNAME = "MongoDbExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "MongoDB ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS MongoDB ExecuteSql Task";
        public const string CONTACT_INFO = "MongoDB ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.MongoDbExecuteSqlTask.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.MongoDbExecuteSqlTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "MongoDB ExecuteSql Task can be used to run MongoDB database or collection commands (e.g. run server side javascript, create/drop collection or database, save document, insert document, update document). You can also retrieve query result and store into variable.";
    }
}
