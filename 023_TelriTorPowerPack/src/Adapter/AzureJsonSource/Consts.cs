/*
 * Groups the identity and capability settings for the Azure Blob JSON source, read by its
 * attribute and both constructors.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    public static class Consts
    {
        /// <summary>
        /// Used as the attribute's CurrentVersion, which the runtime compares with a package's
        /// stored version to decide on an upgrade.
        /// </summary>
        public const int           CUR_VERSION          = 1;
        public const ComponentType COMP_TYPE            = ComponentType.SourceAdapter;
        public const string        HELP_URL             = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureJsonSource";
        public const string        CLASSNAME            = "AzureJsonSource";
        public const string        DISPLAY_NAME_BASE    = "Azure Blob JSON File Source";
        public const string        DESCRIPTION          = "The JSON source for Azure Storage can be used to Parse/read JSON files stored on Azure S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        /// <summary>
        /// Built from a prefix and the base name as a const expression, since the attribute that
        /// uses it accepts only compile-time constants.
        /// </summary>
        public const string        DISPLAY_NAME_TOOLBOX = "ZS " + "Azure Blob JSON File Source";
        public const string        CONTACT_INFO         = "Azure Blob JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string        ICO_FILE             = "TelriTor.PowerPack.Resources.Adapter.AzureJsonSource.ico";
        public const string        UI_TYPE_NAME         = "TelriTor.PowerPack.Adapter.AzureJsonSource.AzureJsonSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Unlike the const members above, these four flags are static readonly, so changing them
        /// does not require rebuilding code that reads them; both constructors pass them unchanged
        /// to the base.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
