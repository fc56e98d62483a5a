/*
 * Constants for the Amazon Storage connection manager: version, help link, class name, registered
 * connection type, display and contact text, icon resource and description. These are followed by
 * the names of its settings: keys, region, HTTP switch, service URL, proxy, timeout and retry
 * count.
 */
namespace TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonStorageConnectionManager";
        public const string CLASSNAME = "AmazonStorageConnectionManager";
        public const string CONNECTIONTYPE = "ZS-AWS-STORAGE";
        public const string DISPLAY_NAME_BASE = "Amazon Storage"; // e.g. Google Feed Source
        public const string CONTACT_INFO = "Amazon Storage; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.AmazonStorageConnectionManager.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico

        public const string DESCRIPTION = "Connection manager for Amazon services (e.g. S3, DynamoDB, Redshift)";

        /// <summary>
        /// Property-name strings. Because they are const, each referencing assembly holds its own
        /// copy of the text, so changing one means rebuilding those assemblies before they agree.
        /// </summary>
        public const string PROP_ACCESSKEY = "AccessKey";
        public const string PROP_SECRETKEY = "SecretKey";
        public const string PROP_REGION = "Region";
        public const string PROP_USEHTTP = "UseHttp";
        public const string PROP_SERVICEURL = "ServiceUrl";
        public const string PROP_PROXYHOST = "ProxyHost";
        public const string PROP_PROXYPORT = "ProxyPort";
        public const string PROP_PROXYUSERID = "ProxyUserId";
        public const string PROP_PROXYPASSWORD = "ProxyPassword";
        public const string PROP_TIMEOUT = "Timeout";
        public const string PROP_MAXERRORRETRY = "MaxErrorRetry";
    }
}
