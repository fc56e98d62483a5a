/*
 * Declares an SSIS destination adapter over CloudStorageCsvFileDestinationBase whose only logic of
 * its own is a license check. The constructor passes the capability flags and texts from Consts to
 * the base, and PreExecute checks the license before the base pre-run work. Consts feeds the
 * component attribute and builds its derived strings from CLASSNAME, so a class rename carries
 * through.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using System.ComponentModel;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{

    /// <summary>
    /// UITypeName spells out by hand the same string that Consts.UI_TYPE_NAME builds, so the two
    /// have to be changed together.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.AzureCsvDestination.AzureCsvDestinationUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = Consts.COMP_TYPE, Description = Consts.DESCRIPTION
        , IconResource = Consts.ICO_FILE)]
    public class AzureCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        public AzureCsvDestination() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection
            , Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION
            , Consts.HELP_URL)
        { }

        public override void PreExecute()
        {
            // The check is made ahead of base.PreExecute so that it comes before any setup the
            // base does for the run.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AzureCsvDestination), LicenseType.Trial);
            base.PreExecute();
        }
    }

    /// <summary>
    /// Members used above but not declared here, such as CUR_VERSION and the Support flags, are
    /// inherited from FileReaderWriterConsts.
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        // Properties That Have Special Constants
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        // Help Url
        public const string HELP_URL = "https://docs.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;

        // Strings And Static Datatypes
        public const string CLASSNAME = nameof(AzureCsvDestination);
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Destination";
        public const string DISPLAY_NAME_TOOLBOX = ToolboxName.AZURE_CSV_FILE_DEST;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + FileInfo.CONTACT_INFO;
        /// <summary>
        /// With CLASSNAME = AzureCsvDestination this gives
        /// TelriTor.PowerPack.Resources.Adapter.AzureCsvDestination.ico, which IconResource uses as
        /// the embedded resource name.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter." + CLASSNAME + "." + CLASSNAME + "UI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY;
        public const string DESCRIPTION = "The Azure Flat File Destination can be used to write data to Azure Blob Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }
}
