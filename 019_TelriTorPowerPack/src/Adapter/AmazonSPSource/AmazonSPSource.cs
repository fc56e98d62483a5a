/*
 * Registers an SSIS data flow source that takes all of its reading behaviour from ApiSource and
 * only presets the Amazon Selling Partner provider.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    /// <summary>
    /// This attribute gives the designer the toolbox name, icon resource and editor type. The
    /// editor is loaded by its assembly-qualified name.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Amazon Selling Partner Source", Description = "Read data from Amazon Selling Partner (SP-API).",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonSPSource : ApiSource.ApiSource
    {
        public AmazonSPSource()
            : base("AmazonSPSource", "Read data from Amazon Selling Partner (SP-API).", "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonSPSource")
        {
            // This runs after the base constructor has finished, so this value replaces anything
            // the base set for DefaultProvider.
            DefaultProvider = ApiProvider.AmazonSP;
        }

    }
}
