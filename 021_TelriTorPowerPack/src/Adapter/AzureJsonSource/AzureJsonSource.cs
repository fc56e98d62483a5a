/*
 * Declares an SSIS source adapter over CloudStorageJsonSource that adds a license check before the
 * base PreExecute and otherwise only supplies configuration. Both constructors forward the same
 * Consts values to the base. The second one lets a caller, such as a derived component, pass its
 * own class name while keeping everything else.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using System.ComponentModel;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.AzureJsonSource.AzureJsonSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
       CurrentVersion = Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
       , ComponentType = Consts.COMP_TYPE
       , Description = Consts.DESCRIPTION
       , IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureJsonSource : CloudStorageJsonSource
    {
        public AzureJsonSource() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection
            , Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE
            , Consts.DESCRIPTION, Consts.HELP_URL)
        { }

        /// <summary>
        /// Only the class name differs from the parameterless constructor. HELP_URL still ends in
        /// AzureJsonSource rather than the passed name, because it is a constant built from
        /// CLASSNAME.
        /// </summary>
        public AzureJsonSource(string classname) : base(classname, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection
            , Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE
            , Consts.DESCRIPTION, Consts.HELP_URL)
        { }

        public override void PreExecute()
        {
            // GetLicenseTypes resolves LicenseType.AzureJsonSource before the check, and the check
            // runs ahead of base.PreExecute.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AzureJsonSource) ,LicenseType.Trial);
            base.PreExecute();
        }
    }

    /// <summary>
    /// CUR_VERSION and COMP_TYPE are const because the attribute needs compile-time constants. The
    /// Support flags are static readonly, which works because they only reach the constructors.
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
        public const string CLASSNAME = nameof(AzureJsonSource);
        public const string DISPLAY_NAME_BASE = "Azure Blob JSON File Source";
        public const string DESCRIPTION = "The JSON source for Azure Storage can be used to Parse/read JSON files stored on Azure S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = ToolboxName.AZURE_JSON_FILE_SRC;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + FileInfo.CONTACT_INFO;
        /// <summary>
        /// For example, CLASSNAME = AzureJsonSource gives
        /// TelriTor.PowerPack.Resources.Adapter.AzureJsonSource.ico.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter." + CLASSNAME + "." + CLASSNAME + "UI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY;
    }

}
