/*
 * Holds the same set of fixed identity and display constants, here for the Redshift SQL-execution
 * task. CLASSNAME, ICO_FILE and UI_TYPE_NAME each embed AmazonRedshiftExecuteSqlTask, so renaming
 * the task means editing all three together.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
    public static class Consts
    {
        public const int    CUR_VERSION      = 1;
        /// <summary>
        /// The src query parameter at the end of this text equals CLASSNAME, so the two should
        /// change together.
        /// </summary>
        public const string HELP_URL         = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonRedshiftExecuteSqlTask";
        public const string CLASSNAME        = "AmazonRedshiftExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift ExecuteSql Task";
        public const string CONTACT_INFO     = "Amazon Redshift ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE         = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftExecuteSqlTask.ico";

        public const string UI_TYPE_NAME         = "TelriTor.PowerPack.AmazonRedshiftExecuteSqlTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION          = "The Amazon Redshift Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }
}
