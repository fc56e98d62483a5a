/*
 * Registers an SSIS destination on the cloud-storage CSV destination base and adds one step: a
 * license check that runs ahead of the base class's own pre-execution work.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;

using System.ComponentModel;
using TelriTor.Common.Connectivity.CloudStorage.S3;
using TelriTor.Common.Connectivity.CloudStorage.S3.Models;

using TelriTor.Common;
using TelriTor.Common.Connectivity.CloudStorage.Azure.Models;
using TelriTor.Common.Connectivity.CloudStorage.Azure;

using Consts = TelriTor.PowerPack.Adapter.AzureCsvDestination.Consts;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
    /// <summary>
    /// CurrentVersion 4 is the number SSIS compares with the version saved in a package to decide
    /// whether a stored instance needs upgrading.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = 4)]
    public class AzureCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        /// <summary>
        /// Flags and display texts are read through this adapter's Consts, whose support flags are
        /// inherited from FileReaderWriterConsts.
        /// </summary>
        public AzureCsvDestination()
            : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.DISPLAY_NAME_TOOLBOX)
        {
        }

        public override void PreExecute()
        {
            // base.PreExecute is reached only when CheckLicenseDts returns normally.
            CheckLicenseDts(
                false, //isDesignMode
                GetLicenseTypes(LicenseType.Base_CSV_Destination_Bundle, LicenseType.None,LicenseType.None, Consts.CONTACT_INFO),
                LicenseType.None);
            
            base.PreExecute();
        }
    }
}
