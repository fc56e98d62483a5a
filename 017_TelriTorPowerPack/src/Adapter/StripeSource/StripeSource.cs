/*
 * Defines an SSIS source that inherits ApiSource unchanged and starts on the StripeApi provider.
 * Consts supplies its attribute metadata and constructor strings.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.StripeSource
{
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME,
        Description = Consts.DESCRIPTION,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME,
        ComponentType = Consts.COMP_TYPE,
        CurrentVersion=Consts.CUR_VERSION)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StripeSource:ApiSource.ApiSource
    {
        public StripeSource() : base(Consts.CLASSNAME, Consts.HELP_URL, Consts.CONTACT_INFO) {
            // Because it is set after base construction, this overrides any provider the base
            // chose by default.
            DefaultProvider=ApiProvider.StripeApi;
        }
    }
}
