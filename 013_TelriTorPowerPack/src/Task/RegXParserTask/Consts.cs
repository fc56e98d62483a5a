/*
 * Identity strings for the regular expression parser task, which pulls several values out of an
 * input string or file with a regular expression. DISPLAY_NAME_TOOLBOX adds the ZS prefix to
 * DISPLAY_NAME_BASE, and CONTACT_INFO joins its fields with semicolons.
 */
namespace TelriTor.PowerPack.Task.RegXParserTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=RegXParserTask";
        public const string CLASSNAME = "RegXParserTask";
        public const string DISPLAY_NAME_BASE = "Regular Expression Parser Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Regular Expression Parser Task";
        public const string CONTACT_INFO = "Regular Expression Parser Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.RegXParserTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.RegXParserTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can parse multiple values from input string/file using regular expression.";
    }
}
