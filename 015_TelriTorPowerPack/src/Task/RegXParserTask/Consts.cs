/*
 * Identity constants for the regular expression parser task, with the same nine identity fields as
 * the export tasks.
 */
namespace TelriTor.PowerPack.Task.RegXParserTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=RegXParserTask";
        
        public const string CLASSNAME = "RegXParserTask";
        public const string DISPLAY_NAME_BASE = "Regular Expression Parser Task";
        /// <summary>
        /// Evaluates to "ZS Regular Expression Parser Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        
        public const string CONTACT_INFO = "Regular Expression Parser Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.RegXParserTask.ico";
        /// <summary>
        /// Designer type name in assembly-qualified form; lookup by name succeeds only when every
        /// part matches the built UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.RegXParserTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can parse multiple values from input string/file using regular expression.";
    }
}
