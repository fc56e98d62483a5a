/*
 * Defines where the Amazon Redshift execute SQL task reads its statement from and how it returns
 * results, along with the constants that name and describe that task.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
    public enum SqlStatementSourceType
    {
        DirectValue,
        Variable
    }
    
    /// <summary>
    /// Members take 0, 1 and 2 in declaration order, and the trailing comma is legal. A same-named
    /// enum in another namespace is a separate type.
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
        public const string CLASSNAME = "AmazonRedshiftExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift ExecuteSql Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftExecuteSqlTask.ico";
        /// <summary>
        /// This is an assembly-qualified type name stored as text, so it must match the UI assembly
        /// exactly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonRedshiftExecuteSqlTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Amazon Redshift Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }
}
