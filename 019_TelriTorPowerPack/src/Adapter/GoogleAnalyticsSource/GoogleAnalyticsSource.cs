/*
 * SSIS source component for Google Analytics data, built on GoogleDataComponentBase.
 * ProvideComponentProperties passes callbacks for inputs, outputs, properties and runtime
 * connections to the base class, and PreExecute checks the license before running the base setup.
 * Custom properties are created by passing null to CreateCustomProperties.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Common;
using TelriTor.Crm;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.PowerPack;
using TelriTor.PowerPack.Common.Properties;
using TelriTor.PowerPack.CrmData;
using TelriTor.PowerPack.GoogleData;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.GoogleAnalyticsSource
{
    [DtsPipelineComponent(
          UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION, ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleAnalyticsSource : GoogleDataComponentBase
    {
        /// <summary>
        /// Passes the help link, the component type and true to the base class.
        /// </summary>
        public GoogleAnalyticsSource() : base(Consts.HELP_URL, Consts.COMP_TYPE, true) { }

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, ()=>CreateInputs(), ()=>CreateOutputs(), ()=>CreateDefaultPropertiesSsis(), ()=>CreateRuntimeConnections());
        }


        public override void PreExecute()
        {
            // Checks against the web API license type, its source-only type and the repository
            // type.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SSIS_WEB_API, LicenseType.Source_SSIS_WEB_API, LicenseType.None, LicenseType.Repository), LicenseType.None);
            // No component-level initialization follows the base setup, unlike the Dynamics CRM
            // and Excel components.
            base.PreExecute();
        }



        private void CreateDefaultPropertiesSsis()
        {
            // Passes null to CreateCustomProperties as its only argument.
            CreateCustomProperties(null);
        }
    }
}
