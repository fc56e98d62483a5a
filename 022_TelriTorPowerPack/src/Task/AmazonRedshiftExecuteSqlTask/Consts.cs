/*
 * Compile-time constants for the Amazon Redshift Execute SQL task: its identity strings, help and
 * icon names, and the designer type name. It also has two enums, one choosing where the SQL text
 * comes from and one choosing how a query result is returned. DISPLAY_NAME_TOOLBOX, CONTACT_INFO,
 * ICO_FILE and UI_TYPE_NAME are built from CLASSNAME or DISPLAY_NAME_BASE, so editing those two
 * changes every derived name.
 */
using System;

namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonRedshiftExecuteSqlTask";
        public const string CLASSNAME = "AmazonRedshiftExecuteSqlTask";

        public const string DISPLAY_NAME_BASE = "Amazon Redshift ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = "The Amazon Redshift Execute SQL task" +
                                          " can run single or multiple SQL statements. You can also retrieve query result and store into variable.";

    }

    /// <summary>
    /// This enum is separate from the same-named enums in the other task namespaces, and values do
    /// not convert between them without a cast.
    /// </summary>
    public enum SqlStatementSourceType
    {
        DirectValue = 0,
        Variable = 1
    }

    public enum ExecuteSqlResultsetType
    {
        None=0,
        FullResultset=1,
        SingleValue =2,
    }



}
