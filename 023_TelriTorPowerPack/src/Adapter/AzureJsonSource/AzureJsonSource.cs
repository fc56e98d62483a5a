/*
 * Defines a pipeline source that reads JSON files from Azure Blob Storage by reusing
 * CloudStorageJsonSource, contributing only base constructor arguments and a license check that
 * runs ahead of the inherited PreExecute.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE
    )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class AzureJsonSource : TelriTor.PowerPack.Adapter.CloudStorageJsonSource.CloudStorageJsonSource
    {
        public AzureJsonSource() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, HelpLinks.AzureJsonSource, Consts.CONTACT_INFO, ClassInfo.ICO_FILE) { }
        /// <summary>
        /// Lets a caller substitute its own class name for DISPLAY_NAME_BASE while keeping every
        /// other argument, including this source's help link and contact info.
        /// </summary>
        public AzureJsonSource(string classname) : base(classname, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, HelpLinks.AzureJsonSource, Consts.CONTACT_INFO, ClassInfo.ICO_FILE) { }

        public override void PreExecute()
        {
            // Checked before base.PreExecute so inherited setup only starts once the component's
            // own license or a trial license is accepted.
            CheckLicenseDts(false, GetLicenseTypes(TelriTor.Common.LicenseType.AzureJsonSource, TelriTor.Common.LicenseType.Trial));

            base.PreExecute();
        }
    }
}
