/*
 * Holds the registration and constructor settings for the Amazon S3 CSV source: version, support
 * flags, component type, display text and resource names.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
    public static class Consts
    {
        /// <summary>
        /// Read by the attribute as CurrentVersion; const members can appear in attribute
        /// arguments, while the static readonly flags below cannot and are only read at run time by
        /// the constructor.
        /// </summary>
        public const int CUR_VERSION = 1;
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonCsvSource";
        public const string CLASSNAME = "AmazonCsvSource";
        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Source";
        public const string DESCRIPTION = "The Csv source for Amazon Storage can be used to Parse/read CSV files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Source";
        public const string CONTACT_INFO = "Amazon S3 CSV File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico";
        /// <summary>
        /// Assembly-qualified editor type name; it must stay in step with the UI assembly's
        /// namespace, class name and version.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
    }
}
