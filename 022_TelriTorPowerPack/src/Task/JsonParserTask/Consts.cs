/*
 * Constants for the JSON parser task: version, help link, class name, display names, icon resource
 * name, designer type name and description. ICO_FILE and UI_TYPE_NAME embed CLASSNAME, so renaming
 * it also renames both the icon resource and the designer type. For example, ICO_FILE ends in
 * "Task.JsonParserTask.ico".
 */
using System;

namespace TelriTor.PowerPack.Task.JsonParserTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=JsonParserTask";
        public const string CLASSNAME = "JsonParserTask";
     
        public const string DISPLAY_NAME_BASE = "JSON Parser Task";
        /// <summary>
        /// Gives "ZS JSON Parser Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// Resolves to type "TelriTor.PowerPack.JsonParserTaskUI" in the UI assembly named here.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION =
            "This task can parse JSON string and extract values into multiple variables. " +
            "You may enter JSONPath expression or property name you want to extract from JSON.";
    }
}
