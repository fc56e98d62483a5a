/*
 * Identity and display constants for the Salesforce API task. They share the member names and
 * shapes of the other tasks' constant classes and differ only in value, and as constants they are
 * compiled into each caller.
 */
namespace TelriTor.PowerPack.Task.SalesforceApiTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=SalesforceApiTask";
        public const string CLASSNAME = "SalesforceApiTask";
        public const string DISPLAY_NAME_BASE = "Salesforce API Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Salesforce API Task";
        public const string CONTACT_INFO = "Salesforce API Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.SalesforceApiTask.ico";
        /// <summary>
        /// The designer type name must match the built assembly's identity exactly, key token
        /// included.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.SalesforceApiTaskUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Using this task you can make Salesforce API Web Request and get response from SOAP or REST API. "+
            "It allows you set HTTP Headers and other properties. You can also set response validation rules and filter response data.";
    }
}
