/*
 * Groups the identity and capability settings for the Azure Blob CSV source, used by its attribute
 * and constructor.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    public static class Consts
    {
        /// <summary>
        /// Feeds CurrentVersion in the attribute; the pipeline runtime compares it with the version
        /// stored in a package to decide whether an upgrade is needed.
        /// </summary>
        public const int           CUR_VERSION          = 1;
        public const ComponentType COMP_TYPE            = ComponentType.SourceAdapter;
        public const string        HELP_URL             = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureCsvSource";
        public const string        CLASSNAME            = "AzureCsvSource";
        public const string        DISPLAY_NAME_BASE    = "Azure Blob CSV File Source";
        public const string        DESCRIPTION          = "The Csv source for Azure Storage can be used to parse/read Csv files stored on Azure Blob Storage Service without downloading on local disk.";
        /// <summary>
        /// The toolbox name is the base name with a prefix, and it stays const because attribute
        /// arguments require compile-time constants.
        /// </summary>
        public const string        DISPLAY_NAME_TOOLBOX = "ZS " + "Azure Blob CSV File Source";
        public const string        CONTACT_INFO         = "Azure Blob CSV File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string        ICO_FILE             = "TelriTor.PowerPack.Resources.Adapter.AzureCsvSource.ico";
        public const string        UI_TYPE_NAME         = "TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// These flags are static readonly rather than const, so they are read at run time instead
        /// of being copied into callers at compile time; they go straight to the base constructor.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
