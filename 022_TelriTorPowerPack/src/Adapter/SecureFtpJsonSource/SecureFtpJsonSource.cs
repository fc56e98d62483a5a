/*
 * Registers the Secure FTP JSON source with SSIS on top of CloudStorageJsonSource. Both
 * constructors forward the Consts values to the base, and PreExecute runs a license check before
 * the base setup.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.SecureFtpJsonSource
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(
 DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
 Description = Consts.DESCRIPTION,
 IconResource = ("TelriTor.PowerPack.Resources.Adapter.SecureFtpJsonSource.ico"),
 CurrentVersion = Consts.CUR_VERSION,
 ComponentType = ComponentType.SourceAdapter,
 UITypeName = Consts.UI_TYPE_NAME)]
    public class SecureFtpJsonSource : CloudStorageJsonSource
    {
        public SecureFtpJsonSource() : base(Consts.DISPLAY_NAME_TOOLBOX, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.HELP_URL, Consts.CONTACT_INFO, Consts.CLASSNAME)
        {
        }

        /// <summary>
        /// Takes the caller's classname in the first argument, where the parameterless constructor
        /// passes DISPLAY_NAME_TOOLBOX. Consts.CLASSNAME is still passed as the last argument.
        /// </summary>
        public SecureFtpJsonSource(string classname) : base(classname, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.HELP_URL, Consts.CONTACT_INFO, Consts.CLASSNAME)
        {
        }

        public override void PreExecute()
        {
            // licRequired is false, and the check finishes before base.PreExecute begins.
            CheckLicenseDts(licRequired: false, GetLicenseTypes(LicenseType.SecureFtpJsonSource));
            base.PreExecute();
        }

    }


}
