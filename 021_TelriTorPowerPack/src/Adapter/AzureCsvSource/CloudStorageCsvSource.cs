/*
 * Declares an SSIS source adapter over CloudStorageCsvSource whose only logic of its own is a
 * license check before the base PreExecute. Everything else is configuration. Consts feeds both
 * the component attribute and the base constructor, and its derived strings are built from
 * CLASSNAME so that a class rename carries through to them.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = Consts.ICO_FILE)]
    public class AzureCsvSource : CloudStorageCsvSource
    {
        public AzureCsvSource() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection
            , Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE
            , Consts.DESCRIPTION, Consts.HELP_URL)
        { }

        public override void PreExecute()
        {
            // The check runs before base.PreExecute, so the base's pre-run work starts only after
            // this call has returned.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AzureCsvSource), LicenseType.Trial);
            base.PreExecute();
        }
    }

    /// <summary>
    /// CUR_VERSION and COMP_TYPE are const because attribute arguments must be compile-time
    /// constants. The Support flags only reach the constructor, so static readonly is enough for
    /// them.
    /// </summary>
    public static class Consts
    {
        // Properties That Have Special Constants
        public const int CUR_VERSION = 1;
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        // Help Url
        public const string HELP_URL = "https://docs.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;

        // Strings And Static Datatypes          
        public const string CLASSNAME = nameof(AzureCsvSource);
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Source";
        public const string DESCRIPTION = "The Csv source for Azure Storage can be used to parse/read Csv files stored on Azure Blob Storage Service without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = ToolboxName.AZURE_CSV_FILE_SRC;
        /// <summary>
        /// This is DISPLAY_NAME_BASE followed by FileInfo.CONTACT_INFO, joined at compile time.
        /// </summary>
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + FileInfo.CONTACT_INFO;
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter." + CLASSNAME + ".ico";
        /// <summary>
        /// This evaluates to the same string as the attribute's UITypeName:
        /// TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSourceUI plus the UI assembly name.
        /// Change both together.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter." + CLASSNAME + "." + CLASSNAME + "UI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY;

    }
}
