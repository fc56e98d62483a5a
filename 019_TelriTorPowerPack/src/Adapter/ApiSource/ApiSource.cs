/*
 * Registers the generic API source with the pipeline designer using attribute values from Consts.
 * It hands RestComponentBase the settings that base class needs: the runtime connection name, the
 * component type, the feature flags and a batch size default of 2000. Validate returns the base
 * status unchanged.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using PowerPack.XmlControl;
using System.ComponentModel;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Util;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Util;
using TelriTor.Rest;
using TelriTor.Rest.Framework;

namespace TelriTor.PowerPack.Adapter.ApiSource
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(UITypeName = Consts.UI_TYPE_NAME,
       CurrentVersion = Consts.CUR_VERSION,
       DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
       Description = Consts.DESCRIPTION,
       ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE)]
    public class ApiSource: RestComponentBase
    {
        /// <summary>
        /// Parameterless form filled with the generic ApiSource texts; the provider-specific
        /// subclasses use the three-argument constructor instead.
        /// </summary>
        public ApiSource() : this(Consts.DISPLAY_NAME_TOOLBOX,Consts.DESCRIPTION,Consts.CLASSNAME)
        {
        }

        public ApiSource(string displayName, string description, string className) 
            : base(displayName, Consts.CONTACT_INFO, description, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC,
                className, Consts.COMP_TYPE,Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform,2000,PROP_BATCHSIZE_DESC)

        {
            // Both inherited values are set to empty strings after the base constructor has
            // already run.
            PROP_ACCESSMODE = "";
            PROP_QUERY = "";
        }

        public override DTSValidationStatus Validate()
        {
            DTSValidationStatus valStatus = base.Validate();

            if (valStatus != DTSValidationStatus.VS_ISVALID)
                return valStatus;

            return DTSValidationStatus.VS_ISVALID;
        }
    }

}
