/*
 * Supplies the PostgreSQL execute SQL task's choices for statement source and result set handling,
 * together with its naming, help, icon, designer and description constants.
 */
namespace TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask
{
    /// <summary>
    /// DirectValue is 0, so the default value of this enum is the direct statement source.
    /// </summary>
    public enum SqlStatementSourceType
    {
        DirectValue,
        Variable
    }
    
    /// <summary>
    /// None, FullResultset and SingleValue take 0, 1 and 2. There is no RawResult member, unlike
    /// the MongoDB variant.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None,
        FullResultset,
        SingleValue,
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;
        public const string CLASSNAME = "PostgreSqlExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "PostgreSQL ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS PostgreSQL ExecuteSql Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.PostgreSqlExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.PostgreSqlExecuteSqlTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The PostgreSQL Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }
}
