/*
 * Constants for the Google Analytics source adapter: registration values for its
 * DtsPipelineComponent attribute, the runtime connection type and capability flags. It is a static
 * class with no base, so unlike the CRM and Excel constant classes it inherits no shared members.
 * Every value the component needs must be declared here or elsewhere. The flags are static
 * readonly and are read at run time.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.GoogleAnalyticsSource
{
    public static class Consts
    {
        /// <summary>
        /// Becomes CurrentVersion in the GoogleAnalyticsSource attribute.
        /// </summary>
        public const int CUR_VERSION = 3;

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=GoogleAnalyticsSource";

        public const string CLASSNAME = "GoogleAnalyticsSource";

        public const string DISPLAY_NAME_BASE = "Google Analytics Source";

        public const string DESCRIPTION =
            "Google Analytics Source is used to read data from Google Analytics Service. You can read various dimensions and matrix for given date range";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Analytics Source";

        public const string CONTACT_INFO =
            "Google Analytics Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.GoogleAnalyticsSource.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.GoogleAnalyticsSource.GoogleAnalyticsSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// The connection manager type this source asks for.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-GOOGLE-DATA";

        public const string PROP_RUNTIMECONNECTION_DESC =
            "Select Runtime Connection Type ZS-GOOGLE-DATA for this component";

        public static readonly bool SupportConnection = true;

        public static readonly bool SupportErrorOut = true;

        public static readonly bool SupportExternalMetadata = true;

        public static readonly bool IsAsyncTransform = false;
    }
}
