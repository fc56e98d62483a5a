/*
 * Implements the SSIS source component that reads Google Analytics data on top of
 * GoogleDataComponentBase. ProvideComponentProperties gives the base helper delegates for inputs,
 * outputs, properties and the runtime connection, and the properties come from
 * CreateCustomProperties. PreExecute checks the license against the Google data and Google
 * Analytics license types and then runs the base setup. This class loads no property values of its
 * own at run time.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Json;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.GoogleData;

namespace TelriTor.PowerPack.Adapter.GoogleAnalyticsSource
{
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleAnalyticsSource : GoogleDataComponentBase
    {
        public GoogleAnalyticsSource() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, true)
        {
        }

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs,
                CreateOutputs, CreateDefaultProperties, CreateRuntimeConnections);
        }

        public override void PreExecute()
        {
            //Validate license
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Standard_GoogleData, LicenseType.Standard_GoogleAnalytics, LicenseType.None));
            // The base setup runs after the license check.
            base.PreExecute();
        }


        /// <summary>
        /// Creates the component-specific properties
        /// </summary>
        void CreateDefaultProperties()
        {
            // Property creation is delegated entirely to the base class's CreateCustomProperties.
            CreateCustomProperties();
        }
    }
}
