/*
 * Stripe source that is an ApiSource whose constructor presets the Stripe provider. All other
 * behaviour comes from the base class.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.IO;
using TelriTor.Ssrs;
using TelriTor.Common.UIHelper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Connectivity.Api.ProviderMetadata;
using TelriTor.Common.FlowExecution.Action;
using TelriTor.Common.FlowExecution.Checkpointing;
using TelriTor.Common.TemplateRendering;

namespace TelriTor.PowerPack.Adapter.StripeSource
{
    /// <summary>
    /// Fixes the toolbox name, description, embedded icon and designer type. UITypeName points to a
    /// class in a separate UI assembly, so it must change along with that class.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Stripe Source", Description = "Read data from Stripe.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.StripeSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.StripeSource.StripeSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StripeSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Hands the class name, description and help link to ApiSource before the constructor body
        /// runs.
        /// </summary>
        public StripeSource()
            : base("StripeSource", "Read data from Stripe.", "https://telritor.com/links/?id=ssis_powerpack_help&src=StripeSource")
        {
            DefaultProvider = ApiProvider.Stripe;
        }

    }
}
