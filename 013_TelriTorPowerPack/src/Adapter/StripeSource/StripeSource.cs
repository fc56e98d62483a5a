/*
 * Registers an SSIS source adapter that inherits every behaviour from ApiSource. The attribute
 * carries the designer UI type, toolbox name, description, icon and ApiSource's current version.
 * After base construction, the constructor picks Stripe as the default API provider.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.StripeSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.StripeSource.StripeSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
       CurrentVersion = ApiSource.Consts.CUR_VERSION,
       DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
       Description = Consts.DESCRIPTION,
       ComponentType = ComponentType.SourceAdapter,
       IconResource = GlobalResConsts.API_ADAPTER_BASE + "StripeSource.ico")
   ]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StripeSource : ApiSource.ApiSource
    {
        public StripeSource()
            : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            DefaultProvider = TelriTor.Common.Connectivity.Api.ApiProvider.Stripe;
        }
    }
}
