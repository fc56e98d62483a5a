/*
 * Plugs the Secure FTP CSV destination into SSIS. The attribute supplies designer metadata from
 * Consts, and the constructor forwards Consts values to CloudStorageCsvFileDestinationBase. The
 * only override adds a license check at PreExecute.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.SecureFtpCsvDestination
{
    [DtsPipelineComponent(
   DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
   Description = Consts.DESCRIPTION,
   IconResource = Consts.ICO_FILE,
   CurrentVersion = 4,    //must be <2000 , look here https://msdn.microsoft.com/en-us/library/ms136074.aspx
   ComponentType = Consts.COMP_TYPE,
   UITypeName = Consts.UI_TYPE_NAME)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SecureFtpCsvDestination
        :CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        public SecureFtpCsvDestination()
      : base(Consts.DISPLAY_NAME_TOOLBOX, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform
      , Consts.HELP_URL, Consts.CONTACT_INFO, Consts.CLASSNAME)
        {
        }

        public override void PreExecute()
        {
            // Runs before base.PreExecute with licRequired false, so the base run-time setup
            // starts only after the check returns.
            CheckLicenseDts(licRequired: false, GetLicenseTypes(LicenseType.SecureFtpCsvDestination));
            base.PreExecute();
        }
    }
}
