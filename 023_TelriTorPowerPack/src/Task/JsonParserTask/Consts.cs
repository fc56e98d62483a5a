/*
 * Compile-time constants that name and describe the JSON parser task. The toolbox name, contact
 * text, icon name and editor type name are built by joining DISPLAY_NAME_BASE or CLASSNAME.
 */
namespace TelriTor.PowerPack.Task.JsonParserTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=JsonParserTask";
        public const string CLASSNAME = "JsonParserTask";

        public const string DISPLAY_NAME_BASE = "JSON Parser Task";
        /// <summary>
        /// Evaluates to "ZS JSON Parser Task"; renaming DISPLAY_NAME_BASE changes this and
        /// CONTACT_INFO together.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can parse JSON string and extract values into multiple variables. You may enter JSONPath expression or property name you want to extract from JSON.";

    }
}
