/*
 * Defines the constants for the Secure FTP XML source: version, component type, help link, class
 * and display names, description, contact text, icon resource and editor UI type. The attribute on
 * SecureFtpXmlSource reads the const strings. The constructor reads the four static readonly flags
 * and passes them to CloudStorageXmlSource together with the help, contact and class names.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.SecureFtpXmlSource
{
    public static class Consts
    {
        /// <summary>
        /// Feeds the attribute's CurrentVersion; SSIS upgrades packages whose stored version is
        /// lower.
        /// </summary>
        public const int CUR_VERSION = 1;

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SecureFtpXmlSource";

        public const string CLASSNAME = "SecureFtpXmlSource";

        public const string DISPLAY_NAME_BASE = "Secure Ftp Xml File Source";
        public const string DESCRIPTION = "The Xml source for Secure Ftp Storage can be used to Parse/read Xml files stored on Ftp Storage without downloading on local disk.";
        //Logical name of dataflow source
        public const string DISPLAY_NAME_TOOLBOX = "ZS Secure Ftp Xml File Source";

        public const string CONTACT_INFO = "Secure Ftp Xml File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpXmlSource.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpXmlSource.SecureFtpXmlSourceUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;

        public static readonly bool SupportExternalMetadata = true;
        //Async transform is usually used for components supporting multiple input/outputs
        public static readonly bool IsAsyncTransform = false;
    }
}
