/*
 * Constant identity for the Google Ads destination: default ApiProvider.GoogleAds, plus class,
 * display and toolbox names, description, icon resource, editor type and help address.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.BaseClasses;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Ini;
using TelriTor.Common.Attributes;
using TelriTor.PowerPack.Resources;
using System;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.GoogleAdsDestination
{
    public static class Consts
    {
        /// <summary>
        /// The one value here that is not a string; the destination and source Consts both name
        /// GoogleAds.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleAds;
        public const string CLASSNAME = "GoogleAdsDestination";
        public const string DISPLAY_NAME_BASE = "Google Ads Destination";
        public const string DESCRIPTION = "Write data to Google Ads.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Ads Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleAdsDestination.ico";
        /// <summary>
        /// Assembly-qualified editor type name resolved by name, so a mismatch with the UI assembly
        /// surfaces when the type is loaded rather than at build time.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleAdsDestination.GoogleAdsDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/google-ads-connector/help/ssis/getting-started/";
    }
}
