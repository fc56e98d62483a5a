/*
 * Defines the generic API source adapter for the data-flow pipeline, built on RestComponentBase.
 * Provider-specific sources derive from it, pass their own names through the three-argument
 * constructor, and preset a default provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.ApiSource 
{
    [DtsPipelineComponent(
        DisplayName = "ZS API Source (SaaS & Cloud Connectors)",
        Description = "Read data from popular API (SaaS and cloud services) using predefined or custom connectors.",
        IconResource = "TelriTor.PowerPack.Resources.Adapter.ApiSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.ApiSource.ApiSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ApiSource : RestComponentBase
    {
        
        /// <summary>
        /// Supplies this adapter's own resource strings and full type name to the shared
        /// constructor.
        /// </summary>
        public ApiSource() : this(Resources.ApiSourceName, Resources.ApiSourceDesc,
            typeof (ApiSource).FullName)
        {
        }

        /// <summary>
        /// Subclasses call this overload, so every variant gets the same base settings and differs
        /// only in name, description and class name.
        /// </summary>
        public ApiSource(string displayName, string description, string className)
            : base(displayName, Resources.ApiSourceCaption, description, Resources.ApiSourceHelpKeyword, Resources.ApiSourceContactInfo, className,
                ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata,
                Consts.IsAsyncTransform,2000,Resources.ApiSourceAppendQS)
        {
            // Runs after the base constructor, so both properties start empty in every variant,
            // subclasses included.
            PROP_ACCESSMODE = "";
            PROP_QUERY = "";
        }

        public override DTSValidationStatus Validate()
        {
            // A non-valid status from the base is returned unchanged; otherwise the adapter
            // reports valid.
            var result = base.Validate();
            if (result != DTSValidationStatus.VS_ISVALID)
                return result;

            return DTSValidationStatus.VS_ISVALID;
        }
    }
}
