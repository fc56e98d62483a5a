/*
 * Constants for the Azure Blob CSV source. The const values feed its DtsPipelineComponent
 * attribute, and four static readonly flags, which an attribute could not take, are handed to the
 * base constructor.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    public static class Consts
    {
        /// <summary>
        /// Becomes the attribute's CurrentVersion, the number SSIS compares with the version stored
        /// in a saved package.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AzureCsvSource";
        public const string CLASSNAME = "AzureCsvSource";
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Source";
        public const string DESCRIPTION = "The Csv source for Azure Storage can be used to parse/read Csv files stored on Azure Blob Storage Service without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob CSV File Source";
        public const string CONTACT_INFO = "Azure Blob CSV File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureCsvSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;

        /// <summary>
        /// Static readonly rather than const, so code compiled against this class reads the current
        /// value instead of a copy fixed at its own compile time.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
