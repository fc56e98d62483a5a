/*
 * Holds the constants for the Secure FTP JSON source: version, component type, help link, class
 * and display names, description, contact text, icon resource and the assembly-qualified editor UI
 * type. The strings are const so the component attribute can use them. The four bool flags are
 * static readonly fields, which the constructors pass to CloudStorageJsonSource in the order
 * SupportErrorOut, SupportConnection, SupportExternalMetadata, IsAsyncTransform.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.SecureFtpJsonSource
{
    public static class Consts
    {
        /// <summary>
        /// Used as the attribute's CurrentVersion; a package stored with a lower number is handed
        /// to PerformUpgrade by SSIS.
        /// </summary>
        public const int CUR_VERSION = 1;

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SecureFtpJsonSource";

        public const string CLASSNAME = "SecureFtpJsonSource";

        public const string DISPLAY_NAME_BASE = "Secure Ftp JSON File Source";
        public const string DESCRIPTION = "The JSON source for Secure Ftp Storage can be used to Parse/read JSON files stored on Ftp storage without downloading on local disk.";
        //Logical name of dataflow source
        public const string DISPLAY_NAME_TOOLBOX = "ZS Secure Ftp JSON File Source";

        public const string CONTACT_INFO = "Secure Ftp JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpJsonSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpJsonSource.SecureFtpJsonSourceUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;

        public static readonly bool SupportExternalMetadata = true;
        //Async transform is usually used for components supporting multiple input/outputs
        public static readonly bool IsAsyncTransform = false;
    }
}
