/*
 * Constants for the Dynamics CRM connection manager: version, help link, class name, connection
 * type key, display name, two contact strings, icon and description. It also holds the user-facing
 * descriptions of its timeout, client id, client secret and token URL properties.
 */
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.DynamicsCrmConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=DynamicsCrmConnectionManager";
        public const string CLASSNAME = "DynamicsCrmConnectionManager";
        public const string CONNECTIONTYPE = "ZS-DYNAMICS-CRM";
        public const string DISPLAY_NAME_BASE = "DynamicsCrm"; // e.g. Google Feed Source
        /// <summary>
        /// The contact text after the display name in the registration.
        /// </summary>
        public const string AssemblyContactInfo = GlobalConsts.CONTACT_INFO_P1;
        /// <summary>
        /// A separate literal contact line. It does not use AssemblyContactInfo, which compiles
        /// only because GlobalConsts.CONTACT_INFO_P1 is itself a const.
        /// </summary>
        public const string CONTACT_INFO = "DynamicsCrm; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.Generic.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for Microsoft Dynamics CRM / 365, Dataverse, PowerApps, CDS";

        /// <summary>
        /// States the timeout unit as seconds.
        /// </summary>
        public const string PROP_TIMEOUT_DESC = "Request timeout in seconds";


        /// <summary>
        /// Per these texts, client id and secret must be supplied when AuthType is OAuth, and a
        /// custom token URL applies only with OAuth, for regions whose login host differs.
        /// </summary>
        public const string PROP_CLIENTID_DESC = "This is your Azure AD App Id (i.e. Client Id). If you choose AuthType as OAuth then you have to supply this property. You can obtain Client Id using these steps https://telritor.example/links/?id=10116";
        public const string PROP_CLIENTSECRET_DESC = "This is your Client Secret obtained from Azure AD App page. If you choose AuthType as OAuth then you have to supply this property. You can obtain Client Secret using these steps https://telritor.example/links/?id=10116";
        public const string PROP_TOKENURL_DESC = "Custom URL for get Token call. In a very special case you have to supply this custom URL to get Token (e.g. for US GCC Region it may be https://login.microsoftonline.us/xxxx/yyyy/token rather than https://login.microsoftonline.com/xxxx/yyyy/token - see ***.us vs ***.com). This option is only applicable if you choose AuthType to OAuth";
    }
}
