/*
 * Defines a pipeline source that reads CSV files from Azure Blob Storage by reusing
 * CloudStorageCsvSource, adding only constructor arguments from this namespace's Consts and a
 * license check ahead of the inherited PreExecute.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE
    )]

    public class AzureCsvSource : TelriTor.PowerPack.Adapter.CloudStorageCsvSource.CloudStorageCsvSource
    {
        public AzureCsvSource() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, HelpLinks.AzureCsvSource, Consts.CONTACT_INFO, ClassInfo.ICO_FILE) { }

        public override void PreExecute()
        {
            // Verified before base.PreExecute so the inherited setup never starts ahead of the
            // license check; the component's own license or a trial license is accepted.
            CheckLicenseDts(false, GetLicenseTypes(TelriTor.Common.LicenseType.AzureCsvSource, TelriTor.Common.LicenseType.Trial));

            base.PreExecute();
        }
    }
}
