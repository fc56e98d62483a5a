/*
 * Identity strings for the JSON parser task, which takes a JSON string and copies values into
 * several variables, each located by a JSONPath expression or a plain property name. Like every
 * Consts class here, it is static and holds only const members, so it has no state and needs no
 * initialization.
 */
namespace TelriTor.PowerPack.Task.JsonParserTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=JsonParserTask";
        public const string CLASSNAME = "JsonParserTask";
        public const string DISPLAY_NAME_BASE = "JSON Parser Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS JSON Parser Task";
        public const string CONTACT_INFO = "JSON Parser Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.JsonParserTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.JsonParserTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can parse JSON string and extract values into multiple variables. You may enter JSONPath expression or property name you want to extract from JSON.";
    }
}
