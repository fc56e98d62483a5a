/*
 * Identity and display constants for the Xml Parser task, with the same member set as the other
 * tasks. The description says the task parses an XML string and extracts values into variables
 * through one or more XPath expressions.
 */
namespace TelriTor.PowerPack.Task.XmlParserTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=XmlParserTask";
        public const string CLASSNAME = "XmlParserTask";
        public const string DISPLAY_NAME_BASE = "Xml Parser Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Xml Parser Task";
        public const string CONTACT_INFO = "Xml Parser Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.XmlParserTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.XmlParserTaskUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can parse XML string and extract values into multiple variables. You may enter multiple XPath expressions for values you want to extract.";
    }
}
