/*
 * Registers an SSIS source built on the cloud-storage CSV source base, adding only a license check
 * that precedes the base's pre-execution.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.ComponentModel;
using TelriTor.Common;


namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
         Description = Consts.DESCRIPTION,
         ComponentType = Consts.COMP_TYPE,
         IconResource = Consts.ICO_FILE,
         UITypeName = Consts.UI_TYPE_NAME,
         CurrentVersion = Consts.CUR_VERSION)]
    public class AzureCsvSource : CloudStorageCsvSource
    {
        /// <summary>
        /// Arguments go in the base's order: class name, component type, error-output, connection,
        /// external-metadata and async flags, then the base, description and toolbox display names.
        /// </summary>
        public AzureCsvSource()
        :base(Consts.CLASSNAME,Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.DISPLAY_NAME_TOOLBOX)
        {
        }

        public override void PreExecute()
        {
            // If this call throws, PreExecute stops before base.PreExecute runs.
            CheckLicenseDts(false, //isDesignMode
               GetLicenseTypes(LicenseType.Base_CSV_Source_Bundle, LicenseType.None, LicenseType.None, Consts.CONTACT_INFO),
             LicenseType.None);

            base.PreExecute();
        }

    }
}
