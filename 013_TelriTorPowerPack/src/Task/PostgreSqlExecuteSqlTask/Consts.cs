/*
 * Defines the PostgreSQL execute-SQL task's identity constants and two enums. One chooses between
 * SQL text given directly or read from a variable; the other chooses whether results are ignored,
 * kept whole or reduced to a single value.
 */
using System;

namespace TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=PostgreSqlExecuteSqlTask";
        public const string CLASSNAME = "PostgreSqlExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "PostgreSQL ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS PostgreSQL ExecuteSql Task";
        public const string CONTACT_INFO = "PostgreSQL ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.PostgreSqlExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.PostgreSqlExecuteSqlTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The PostgreSQL Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }

    public enum SqlStatementSourceType
    {
        DirectValue
        , Variable
    }

    /// <summary>
    /// Because it is declared in this namespace, this enum is a distinct type from its Redshift and
    /// MongoDB namesakes even with the same members, so values need a cast to move between them.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None
        , FullResultset
        , SingleValue
    }
}
