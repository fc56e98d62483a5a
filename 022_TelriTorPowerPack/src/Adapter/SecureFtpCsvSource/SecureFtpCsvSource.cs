/*
 * Registers the Secure FTP CSV source with SSIS and adds only a license check to
 * CloudStorageCsvSource. The constructor passes its values from Consts, and PreExecute runs the
 * check before the base run-time setup.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.SecureFtpCsvSource
{
    /// <summary>
    /// The icon path and component type are written out here instead of using Consts.ICO_FILE and
    /// Consts.COMP_TYPE, so a change to either must be made in both places.
    /// </summary>
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
 DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
 Description = Consts.DESCRIPTION,
 IconResource = ("TelriTor.PowerPack.Resources.Adapter.SecureFtpCsvSource.ico"),
 CurrentVersion = Consts.CUR_VERSION,
 ComponentType = ComponentType.SourceAdapter,
 UITypeName = Consts.UI_TYPE_NAME)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SecureFtpCsvSource : CloudStorageCsvSource
    {


        public SecureFtpCsvSource() : base(Consts.DISPLAY_NAME_TOOLBOX, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.HELP_URL, Consts.CONTACT_INFO, Consts.CLASSNAME)
        {
        }

        public override void PreExecute()
        {
            CheckLicenseDts(licRequired: false, GetLicenseTypes(LicenseType.SecureFtpCsvSource));
            base.PreExecute();
        }
    }


}
