/*
 * Defines the Redshift execute-SQL task's identity constants and two enums: one chooses whether
 * the SQL text is given directly or read from a variable, the other whether a query returns
 * nothing, a full result set or a single value.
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
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift ExecuteSql Task";
        public const string CONTACT_INFO = "Amazon Redshift ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonRedshiftExecuteSqlTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Amazon Redshift Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }

    public enum SqlStatementSourceType
    {
        DirectValue
        , Variable
    }

    /// <summary>
    /// Members take implicit values 0, 1 and 2 in order, so inserting or reordering them changes
    /// the meaning of any stored numeric value.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None
        , FullResultset
        , SingleValue
    }
}
