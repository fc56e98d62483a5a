/*
 * Enums and identity constants for the PostgreSQL SQL task. Its two enums carry the same members
 * and numbers as the Redshift task's, yet each is its own type.
 */
namespace TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask
{
    public enum SqlStatementSourceType
    {
        /// <summary>
        /// DirectValue is 0 and Variable is 1, by position.
        /// </summary>
        DirectValue, Variable
    }

    /// <summary>
    /// Explicit values 0, 1 and 2 keep stored settings stable if members are reordered. None is
    /// also default(ExecuteSqlResultsetType).
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None = 0,
        FullResultset = 1,
        SingleValue = 2
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=PostgreSqlExecuteSqlTask";
        public const string CLASSNAME = "PostgreSqlExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "PostgreSQL ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS PostgreSQL ExecuteSql Task";
        public const string CONTACT_INFO = "PostgreSQL ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.PostgreSqlExecuteSqlTask.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.PostgreSqlExecuteSqlTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The PostgreSQL Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }
}
