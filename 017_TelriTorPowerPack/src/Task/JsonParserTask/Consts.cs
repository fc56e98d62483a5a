/*
 * Constants that identify the JSON parser task to its host and designer: display names, help link,
 * support text, icon resource name, UI type name and description.
 */
namespace TelriTor.PowerPack.Task.JsonParserTask
{
    public static class Consts
    {
        /// <summary>
        /// This is an int constant. Because it is const, a new value reaches other assemblies only
        /// when they are recompiled.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;
        public const string CLASSNAME = "JsonParserTask";
        public const string DISPLAY_NAME_BASE = "JSON Parser Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS JSON Parser Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.JsonParserTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.JsonParserTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can parse JSON string and extract values into multiple variables. You may enter JSONPath expression or property name you want to extract from JSON.";
    }
}
