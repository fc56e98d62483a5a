/*
 * Holds the identity constants for the JSON parser task: version, class name, display names,
 * contact text, help link, icon resource name, designer type name and description. The toolbox
 * name is the base name with "ZS " in front.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;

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
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.JsonParserTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// The value to extract can be given either as a JSONPath expression or as a plain property
        /// name, and the results go into multiple variables.
        /// </summary>
        public const string DESCRIPTION = "This task can parse JSON string and extract values into multiple variables. You may enter JSONPath expression or property name you want to extract from JSON.";
    }
}
