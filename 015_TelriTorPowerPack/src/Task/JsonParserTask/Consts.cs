/*
 * Identity constants for the JSON parser task, one value per field, with no property descriptions.
 */
namespace TelriTor.PowerPack.Task.JsonParserTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=JsonParserTask";
        
        public const string CLASSNAME = "JsonParserTask";
        public const string DISPLAY_NAME_BASE = "JSON Parser Task";
        /// <summary>
        /// Evaluates to "ZS JSON Parser Task" at compile time.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        
        public const string CONTACT_INFO = "JSON Parser Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
       
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.JsonParserTask.ico";
        /// <summary>
        /// Assembly-qualified name of the designer UI type; its assembly name, version, culture and
        /// token must match the built UI assembly for lookup by name to work.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.JsonParserTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// The description says values are picked by a JSONPath expression or by a property name.
        /// </summary>
        public const string DESCRIPTION = "This task can parse JSON string and extract values into multiple variables. You may enter JSONPath expression or property name you want to extract from JSON.";
    }
}
