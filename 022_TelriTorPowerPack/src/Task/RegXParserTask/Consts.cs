/*
 * Constants for the regular expression parser task: version, help link, class name, display names,
 * icon resource name, designer type name and description. DISPLAY_NAME_TOOLBOX gives "ZS Regular
 * Expression Parser Task", and CONTACT_INFO begins with the same base name.
 */
using System;

namespace TelriTor.PowerPack.Task.RegXParserTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=RegXParserTask";
        public const string CLASSNAME = "RegXParserTask";

        public const string DISPLAY_NAME_BASE = "Regular Expression Parser Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// Resolves to type "TelriTor.PowerPack.RegXParserTaskUI".
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// This is a literal and is not built from DISPLAY_NAME_BASE.
        /// </summary>
        public const string DESCRIPTION =
            "This task can parse multiple values from input string/file using regular expression.";
    }
}
