/*
 * Constants that name the Zendesk destination adapter and point at its resources: the default API
 * provider, class name, base and toolbox display names, description, embedded icon path, the type
 * name of its editor UI and its help link.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ZendeskDestination
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Zendesk;
        public const string CLASSNAME = "ZendeskDestination";
        public const string DISPLAY_NAME_BASE = "Zendesk Destination"; // e.g. Google Feed Source
        public const string DESCRIPTION = "Write data to Zendesk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Zendesk Destination";  // e.g. ZS Zendesk Destination
        /// <summary>
        /// Manifest resource name of the icon; a lookup by this name finds the embedded .ico only
        /// if it matches the namespace-qualified resource name exactly.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ZendeskDestination.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ZendeskDestination.ZendeskDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/zendesk-connector/help/ssis/getting-started/";
    }
}
