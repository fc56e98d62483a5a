/*
 * Defines a pipeline destination that writes CSV files to Azure Blob Storage, inheriting the
 * writing logic from CloudStorageCsvFileDestinationBase and declaring append support through
 * ISupportAppend. Its own work is setup only: designer metadata and base arguments, plus a license
 * check placed in front of the inherited PreExecute.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Security;
using System.Security.Cryptography;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = 4,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE
    )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class AzureCsvDestination : TelriTor.PowerPack.Adapter.CloudStorageCsvDestination.CloudStorageCsvFileDestinationBase, TelriTor.Common.ISupportAppend
    {
        /// <summary>
        /// The feature flags and contact info come from the shared FileReaderWriterConsts, while
        /// the display name and help link are specific to this destination.
        /// </summary>
        public AzureCsvDestination() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, FileReaderWriterConsts.SupportErrorOut, FileReaderWriterConsts.SupportConnection,
                                          FileReaderWriterConsts.SupportExternalMetadata, FileReaderWriterConsts.IsAsyncTransform, HelpLinks.AzureCsvDestination,
                                          FileReaderWriterConsts.CONTACT_INFO, ClassInfo.ICO_FILE)
        {
        }
        public override void PreExecute()
        {
            // Runs before base.PreExecute so the license is verified before any inherited
            // pre-execution work starts; either the component's own license type or a trial
            // license is accepted.
            CheckLicenseDts(false, GetLicenseTypes(TelriTor.Common.LicenseType.AzureCsvDestination, TelriTor.Common.LicenseType.Trial));

            base.PreExecute();
        }
    }
}
