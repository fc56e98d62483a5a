/*
 * Identity constants for the PostgreSQL Execute SQL task; its result and statement source enums
 * are declared separately under the same namespace.
 */
namespace TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
         
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=PostgreSqlExecuteSqlTask";
        public const string CLASSNAME = "PostgreSqlExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "PostgreSQL ExecuteSql Task";
        /// <summary>
        /// Resolves to "ZS PostgreSQL ExecuteSql Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
      
        public const string CONTACT_INFO = "PostgreSQL ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.PostgreSqlExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.PostgreSqlExecuteSqlTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// The description names single or multiple statements and the capture of query results
        /// into a variable.
        /// </summary>
        public const string DESCRIPTION = "The PostgreSQL Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }
}
