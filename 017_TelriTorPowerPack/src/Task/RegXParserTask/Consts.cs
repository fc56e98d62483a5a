/*
 * Constants that give the regular expression parser task its names, help link, support line, icon
 * resource, designer UI type and description.
 */
namespace TelriTor.PowerPack.Task.RegXParserTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        /// <summary>
        /// Since CLASSNAME is RegXParserTask, the URL's final query value is that text.
        /// </summary>
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME; 
        public const string CLASSNAME = "RegXParserTask";
        /// <summary>
        /// The extra spaces around the literal and the semicolon are layout only; the value
        /// contains none of them.
        /// </summary>
        public const string DISPLAY_NAME_BASE  = "Regular Expression Parser Task" ;
        public const string DISPLAY_NAME_TOOLBOX = "ZS Regular Expression Parser Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.RegXParserTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.RegXParserTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can parse multiple values from input string/file using regular expression.";
    }
}
