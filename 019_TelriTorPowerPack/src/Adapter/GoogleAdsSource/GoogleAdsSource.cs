/*
 * Google Ads source built on ApiSource. It differs from the sibling sources only in its preset
 * provider and its help link.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleAdsSource
{
    /// <summary>
    /// UITypeName names the editor class in a separate strong-named UI assembly. Renaming that
    /// class or assembly requires updating this string.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Google Ads Source", Description = "Read data from Google Ads.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleAdsSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.GoogleAdsSource.GoogleAdsSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleAdsSource : ApiSource.ApiSource
    {
        public GoogleAdsSource()
            : base("GoogleAdsSource", "Read data from Google Ads.", "https://telritor.com/links?id=10323")
        {
            // Google_Ads is the provider preset for new instances.
            DefaultProvider = ApiProvider.Google_Ads;
        }

    }
}
