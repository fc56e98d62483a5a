/*
 * Compile-time identity strings and a version number for the Redshift Execute SQL task, in the
 * same layout as the other task Consts classes. The class shares its name with those classes and
 * is told apart from them only by namespace.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
         
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonRedshiftExecuteSqlTask";
        public const string CLASSNAME = "AmazonRedshiftExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        
        public const string CONTACT_INFO = "Amazon Redshift ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        
        
       
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftExecuteSqlTask.ico";
        /// <summary>
        /// Assembly-qualified .NET type name; resolving it by name needs the type, assembly name,
        /// version, culture and public key token to match the built UI assembly exactly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonRedshiftExecuteSqlTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Amazon Redshift Execute SQL task can run single or multiple SQL statements. You can also retrieve query result and store into variable.";
    }
}
