/*
 * Constants for the PostgreSQL Execute SQL task: identity, help, icon and designer type strings,
 * plus enums for the SQL text source and for result handling. DESCRIPTION is a literal rather than
 * built from DISPLAY_NAME_BASE, and it matches the Redshift task's text except for the product
 * name.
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
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// Resolves to type "TelriTor.PowerPack.PostgreSqlExecuteSqlTaskUI".
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = "The PostgreSQL Execute SQL task" +
                                          " can run single or multiple SQL statements. You can also retrieve query result and store into variable.";

    }

    public enum SqlStatementSourceType
    {
        DirectValue = 0,
        Variable = 1
    }

    /// <summary>
    /// This enum has the same members and values as the Redshift task's enum but is a distinct
    /// type, so using one where the other is expected needs an explicit cast.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None=0,
        FullResultset=1,
        SingleValue =2,
    }



}
