/*
 * Registers an SSIS source adapter that inherits all of its behaviour from ApiSource. The
 * attribute supplies the designer UI type, toolbox name, description, icon and ApiSource's current
 * version. The constructor then picks Amazon SP as the default API provider once the base
 * constructor has returned.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
       CurrentVersion = ApiSource.Consts.CUR_VERSION,
       DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
       Description = Consts.DESCRIPTION,
       ComponentType = ComponentType.SourceAdapter,
       IconResource = GlobalResConsts.API_ADAPTER_BASE + "AmazonSPSource.ico")
   ]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonSPSource : ApiSource.ApiSource
    {
        public AmazonSPSource()
            : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            DefaultProvider = TelriTor.Common.Connectivity.Api.ApiProvider.AmazonSP;
        }
    }
}
