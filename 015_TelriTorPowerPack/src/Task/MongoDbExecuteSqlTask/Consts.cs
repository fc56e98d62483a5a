/*
 * Identity constants for the MongoDB command task, plus its own copies of the result and statement
 * source enums.
 */
namespace TelriTor.PowerPack.Task.MongoDbExecuteSqlTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
      
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=MongoDbExecuteSqlTask";
        public const string CLASSNAME = "MongoDbExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "MongoDB ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
       
        public const string CONTACT_INFO = "MongoDB ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.MongoDbExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.MongoDbExecuteSqlTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "MongoDB ExecuteSql Task can be used to run MongoDB database or collection commands (e.g. run server side javascript, create/drop collection or database, save document, insert document, update document). You can also retrieve query result and store into variable.";
    }

    /// <summary>
    /// Shares its name with the Redshift and PostgreSQL enums but is a separate type with an extra
    /// member, RawResult = 4. The values run 0, 1, 2, 4, so 3 is not a named member, and casting 3
    /// yields an undefined value.
    /// </summary>
    public enum ExecuteSqlResultsetType { None = 0, FullResultset = 1, SingleValue = 2, RawResult = 4 }
    /// <summary>
    /// The statement comes either from a direct value (0) or from a variable (1).
    /// </summary>
    public enum SqlStatementSourceType { DirectValue = 0, Variable = 1 }

}
