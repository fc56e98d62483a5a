/*
 * Defines the PostgreSQL Execute SQL task's identity constants and two enums: where the SQL text
 * comes from (direct value or variable) and what is done with the query result. The enums set no
 * explicit values, so members number from zero in declaration order.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;


namespace TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask
{
    public enum SqlStatementSourceType
    {
        DirectValue, 
        Variable
    }

    /// <summary>
    /// Matches the Redshift task's enum member for member (None 0, FullResultset 1, SingleValue 2)
    /// and has no RawResult member, unlike the MongoDB task's enum.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None,
        FullResultset,
        SingleValue
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=PostgreSqlExecuteSqlTask";
        public const string CLASSNAME = "PostgreSqlExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "PostgreSQL ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS PostgreSQL ExecuteSql Task";
        public const string CONTACT_INFO = "PostgreSQL ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.PostgreSqlExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.PostgreSqlExecuteSqlTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The PostgreSQL Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }
}
