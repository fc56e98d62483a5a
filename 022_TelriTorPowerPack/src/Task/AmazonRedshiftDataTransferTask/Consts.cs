using System;

namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    /// <summary>
    /// Constants for this task's registration, designer UI and help. They are const, so referencing
    /// assemblies copy the values in at compile time and need a rebuild to pick up changes.
    /// </summary>
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        /// <summary>
        /// The src query value repeats CLASSNAME as a literal, so renaming the class means editing
        /// both.
        /// </summary>
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonRedshiftDataTransferTask";
        public const string CLASSNAME = "AmazonRedshiftDataTransferTask";
     
        public const string DISPLAY_NAME_BASE = "Amazon Redshift DataTransfer Task";
        /// <summary>
        /// Resolves to "ZS Amazon Redshift DataTransfer Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        /// <summary>
        /// Embedded resource name built from CLASSNAME, giving
        /// "TelriTor.PowerPack.Resources.Task.AmazonRedshiftDataTransferTask.ico". The .ico file
        /// must keep that exact name.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// Assembly-qualified type name of the designer, giving
        /// "TelriTor.PowerPack.AmazonRedshiftDataTransferTaskUI" in the UI assembly. The UI class
        /// name and the assembly identity must match this string for the type to load.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION =
            "Performs fast import/export operations on Amazon Redshift data. You can directly load local files to Redshift database in few steps.";


    }
}
