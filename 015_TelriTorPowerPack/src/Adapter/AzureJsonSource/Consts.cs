/*
 * Keeps the JSON source's attribute values as constants and its four capability flags as static
 * readonly fields handed to the base constructor.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    public static class Consts
    {
        /// <summary>
        /// Passed as CurrentVersion, which SSIS compares with the version recorded in a saved
        /// package.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AzureJsonSource";
        public const string CLASSNAME = "AzureJsonSource";
        public const string DISPLAY_NAME_BASE = "Azure Blob JSON File Source";
        public const string DESCRIPTION = "The JSON source for Azure Storage can be used to Parse/read JSON files stored on Azure S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        /// <summary>
        /// DISPLAY_NAME_TOOLBOX ends up as the attribute's DisplayName, while DISPLAY_NAME_BASE is
        /// passed to the base constructor.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob JSON File Source";
        public const string CONTACT_INFO = "Azure Blob JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureJsonSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureJsonSource.AzureJsonSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;

        /// <summary>
        /// Being static readonly, these flags are read at run time, unlike const values, which are
        /// copied into each assembly compiled against them.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
