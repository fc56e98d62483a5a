/*
 * Constants that register and describe the Amazon Redshift connection manager: version number,
 * help link, class name, the connection type string it registers under, display name, contact
 * text, embedded icon and description.
 */
namespace TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonRedshiftConnectionManager";
        public const string CLASSNAME = "AmazonRedshiftConnectionManager";
        /// <summary>
        /// Connection type key; each connection manager in this set uses a distinct ZS- prefixed
        /// value.
        /// </summary>
        public const string CONNECTIONTYPE = "ZS-AWS-REDSHIFT";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift"; // e.g. Google Feed Source
        public const string CONTACT_INFO = "Amazon Redshift; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.AmazonRedshiftConnectionManager.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for Amazon Redshift database";
    }
}
