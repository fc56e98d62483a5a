/*
 * Defines the constants for the Amazon Redshift Execute SQL task and two enums. The first enum
 * chooses whether the SQL text is given directly or read from a variable. The second chooses what
 * is done with the query result. Neither enum sets explicit values, so members number from zero in
 * declaration order.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;

namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
    /// <summary>
    /// DirectValue is 0, so it is the value an unset field of this type holds.
    /// </summary>
    public enum SqlStatementSourceType
    {
        DirectValue,
        Variable
    }

    /// <summary>
    /// None is 0, FullResultset 1 and SingleValue 2. Reordering the members changes these numbers.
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
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonRedshiftExecuteSqlTask";
        public const string CLASSNAME = "AmazonRedshiftExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift ExecuteSql Task";
        public const string CONTACT_INFO = "Amazon Redshift ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonRedshiftExecuteSqlTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Amazon Redshift Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }
}
