/*
 * Identity constants for the Zoho CRM destination adapter: provider, names, description, icon, UI
 * type and help link. Being const, they are copied into callers at compile time.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ZohoCrmDestination
{
    public static class Consts
    {
        /// <summary>
        /// Same provider value as the Zoho CRM source adapter; only the names and resources tell
        /// the two apart.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ZohoCrm;
        public const string CLASSNAME = "ZohoCrmDestination";
        public const string DISPLAY_NAME_BASE = "Zoho CRM Destination"; // e.g. Google Feed Source
        public const string DESCRIPTION = "Write data to Zoho CRM.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Zoho CRM Destination";  // e.g. ZS Zoho CRM Destination
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ZohoCrmDestination.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ZohoCrmDestination.ZohoCrmDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/zoho-crm-connector/help/ssis/getting-started/";
    }
}
