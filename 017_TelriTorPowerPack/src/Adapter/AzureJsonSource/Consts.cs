/*
 * Gathers the compile-time values read by the Azure Blob JSON source's attribute and by both of
 * its constructors.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    public static class Consts
    {
        /// <summary>
        /// These are static readonly rather than const, so they are read at run time and can be
        /// used only in the constructor calls, not in the attribute.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureJsonSource";
        public const string CLASSNAME = "AzureJsonSource";
        /// <summary>
        /// Unprefixed name handed to the constructor; the toolbox label below adds a prefix to it.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "Azure Blob JSON File Source";
        public const string DESCRIPTION = "The JSON source for Azure Storage can be used to Parse/read JSON files stored on Azure S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = "Azure Blob JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources." + "Adapter.AzureJsonSource." + "ico";
        /// <summary>
        /// Assembly-qualified editor type that the SSIS designer resolves; its namespace and type
        /// name follow this component's class name.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureJsonSource.AzureJsonSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

    }
}
