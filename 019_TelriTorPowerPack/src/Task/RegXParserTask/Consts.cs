/*
 * Holds the identity constants for the regular expression parser task: version, class name,
 * display names, contact text, help link, icon resource name, assembly-qualified designer type
 * name and description. The display names use a longer wording than CLASSNAME, while the help link
 * and icon name embed CLASSNAME itself.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;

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
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.RegXParserTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// The input can be a string or a file, and one expression run can yield several values.
        /// </summary>
        public const string DESCRIPTION = "This task can parse multiple values from input string/file using regular expression.";
    
    }
}
