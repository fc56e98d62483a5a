/*
 * Holds the flags, version, component type and text that the Azure Blob CSV source's pipeline
 * attribute and constructor consume.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter.CsvSource;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    public  static   class Consts
    {
        /// <summary>
        /// These four flags go positionally as bools to the base constructor in the order error
        /// output, connection, external metadata, async. A swap in that call would still compile
        /// without any warning.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        /// <summary>
        /// These must stay const because attribute arguments have to be constant expressions; the
        /// static readonly flags above could not be used there.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureCsvSource";
        public const string CLASSNAME = "AzureCsvSource";
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Source";
        public const string DESCRIPTION = "The Csv source for Azure Storage can be used to parse/read Csv files stored on Azure Blob Storage Service without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = "Azure Blob CSV File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources." + "Adapter.AzureCsvSource." + "ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
    }
}
