/*
 * Fixed identity strings for the Salesforce API task: class and display names, help link, contact
 * line, embedded icon resource name, editor type name and description. Every member is const, so
 * the values are baked into referencing code when it is built. Unlike the REST API task, this
 * class has no property help texts and no enums.
 */
namespace TelriTor.PowerPack.Task.SalesforceApiTask
{
    public static class Consts
    {
        #region General Consts
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SalesforceApiTask";
        public const string CLASSNAME = "SalesforceApiTask";
        public const string DISPLAY_NAME_BASE = "Salesforce API Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Salesforce API Task";
        public const string CONTACT_INFO = "Salesforce API Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.SalesforceApiTask.ico";
        /// <summary>
        /// Assembly-qualified editor type name. It uses the same UI assembly and identity fields as
        /// the other tasks shown; only the type name differs.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.SalesforceApiTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Using this task you can make Salesforce API Web Request and get response from SOAP or REST API. It allows you set HTTP Headers and other properties. You can also set response validation rules and filter response data.";
        #endregion
    }
}
