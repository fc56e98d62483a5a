/*
 * Constants for the Azure Blob Storage connection manager: version, help link, class name,
 * connection type key, display and contact text, icon resource and description. Then come property
 * names for development storage, endpoint protocol, account name and key, shared access signature
 * and development storage proxy.
 */
namespace TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager
{
    public static class Consts
    {
        /// <summary>
        /// Version 1, as for every connection manager in this set.
        /// </summary>
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AzureStorageConnectionManager";
        public const string CLASSNAME = "AzureStorageConnectionManager";
        public const string CONNECTIONTYPE = "ZS-AZURE-STORAGE";
        public const string DISPLAY_NAME_BASE = "Microsoft Azure Blob Storage"; // e.g. Google Feed Source
        public const string CONTACT_INFO = "Microsoft Azure Blob Storage; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.AzureStorageConnectionManager.ico"; // e.g. Microsoft.Azure.Blob.SsisHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for Microsoft Azure Blob Storage";

        public const string PROP_USEDEVELOPMENTSTORAGE = "UseDevelopmentStorage"; 
        public const string PROP_DEFAULTENDPOINTSPROTOCOL = "DefaultEndpointsProtocol"; 
        public const string PROP_ACCOUNTNAME = "AccountName"; 
        public const string PROP_ACCOUNTKEY = "AccountKey"; 
        /// <summary>
        /// The const is named PROP_SAS, but the property name it holds is the full
        /// SharedAccessSignature.
        /// </summary>
        public const string PROP_SAS = "SharedAccessSignature"; 
        public const string PROP_DEVELOPMENTSTORAGEPROXYURI = "DevelopmentStorageProxyUri"; 

        public const string PROP_ACCESSKEY_DESC = "Specifies weather timer delay is absolute or relative"; 
    }
}
