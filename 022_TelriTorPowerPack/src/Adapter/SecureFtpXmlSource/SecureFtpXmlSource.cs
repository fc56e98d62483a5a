/*
 * Registers the Secure FTP XML source with SSIS and adds only a license check to
 * CloudStorageXmlSource. The constructor passes the values from Consts, and the check runs before
 * the base run-time setup.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;
using TelriTor.Ssrs;
using TelriTor.Ssrs.FileExtractor.Util;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;
using TelriTor.Common.Data;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.SecureFtpXmlSource
{
    /// <summary>
    /// The icon path and component type are repeated as literals rather than read from
    /// Consts.ICO_FILE and Consts.COMP_TYPE, so a change to either must be made in both places.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(
 DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
 Description = Consts.DESCRIPTION,
 IconResource = ("TelriTor.PowerPack.Resources.Adapter.SecureFtpXmlSource.ico"),
 CurrentVersion = Consts.CUR_VERSION,
 ComponentType = ComponentType.SourceAdapter,
 UITypeName = Consts.UI_TYPE_NAME)]
    public class SecureFtpXmlSource : CloudStorageXmlSource
    {

        public SecureFtpXmlSource() : base(Consts.DISPLAY_NAME_TOOLBOX, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.HELP_URL, Consts.CONTACT_INFO, Consts.CLASSNAME)
        {
        }

        public override void PreExecute()
        {
            CheckLicenseDts(licRequired: false, GetLicenseTypes(LicenseType.SecureFtpXmlSource));
            base.PreExecute();
        }

    }

}
