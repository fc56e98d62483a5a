/*
 * Compile-time constants that describe the Redshift data transfer task: a version number, display
 * names, help and contact text, an embedded icon name, the designer type name and a one-line
 * description. There is no logic here; other code reads each value by name.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
         
         
        public const string HELP_URL= "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonRedshiftDataTransferTask";
        public const string CLASSNAME = "AmazonRedshiftDataTransferTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift DataTransfer Task";
        /// <summary>
        /// Evaluated at compile time, so the toolbox name is always the "ZS " prefix followed by
        /// DISPLAY_NAME_BASE.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
       
        public const string CONTACT_INFO = "Amazon Redshift DataTransfer Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        
        
       
         
       
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftDataTransferTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonRedshiftDataTransferTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Performs fast import/export operations on Amazon Redshift data. You can directly load local files to Redshift database in few steps.";
    }


     
}
