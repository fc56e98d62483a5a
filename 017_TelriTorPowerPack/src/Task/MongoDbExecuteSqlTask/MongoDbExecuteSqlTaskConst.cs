/*
 * Declares the MongoDB execute SQL task's statement source and result set choices, and the
 * constants that name and describe the task.
 */
namespace TelriTor.PowerPack.Task.MongoDbExecuteSqlTask
{
    public enum SqlStatementSourceType
    {
        DirectValue,
        Variable
    }
    
    /// <summary>
    /// This enum shares its name with the enums of the other execute SQL tasks, but it is a
    /// distinct type in its own namespace.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None,
        FullResultset,
        SingleValue,
        /// <summary>
        /// RawResult is pinned at 4, after SingleValue's 2, so 3 names no member here.
        /// </summary>
        RawResult = 4,
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;
        public const string CLASSNAME = "MongoDbExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "MongoDB ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS MongoDB ExecuteSql Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.MongoDbExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.MongoDbExecuteSqlTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// This lists example commands; the string is descriptive and enforces none of them.
        /// </summary>
        public const string DESCRIPTION = "MongoDB ExecuteSql Task can be used to run MongoDB database or collection commands (e.g. run server side javascript, create/drop collection or database, save document, insert document, update document). You can also retrieve query result and store into variable.";
    }
}
