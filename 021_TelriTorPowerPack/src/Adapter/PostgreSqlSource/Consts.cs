using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.PostgreSqlSource
{
    /// <summary>
    /// It contains component level constants such as CurrentVersion,IconResource,UITypeName etc
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Component version number (used to apply changes while upgrading)
        /// </summary>
        public const int CUR_VERSION = 1;

        /// <summary>
        /// Component type source/destination
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        /// <summary>
        /// Component Help URL which will be shown if user presses F1
        /// </summary>
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=PostgreSqlSource";

        /// <summary>
        /// Component class name
        /// </summary>
        public const string CLASSNAME = "PostgreSqlSource";

        /// <summary>
        /// Component Display Name
        /// </summary>
        public const string DISPLAY_NAME_BASE = "PostgreSQL Source";

        /// <summary>
        /// Component Description
        /// </summary>
        public const string DESCRIPTION = "PostgreSQL Source can be used to read data from PostgreSQL Database.";

        /// <summary>
        /// Component Display Name in SSIS Toolbox
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        /// <summary>
        /// Contact Information
        /// </summary>
        public const string CONTACT_INFO = "PostgreSQL Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

        /// <summary>
        /// Specifies Resource Path of icon displayed in SSIS designer
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.PostgreSqlSource.ico";

        /// <summary>
        /// Used to specify custom editor (UI) type name for this component
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.PostgreSqlSource.PostgreSqlSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Specifies whether component supports input or not
        /// </summary>
        public static readonly bool SupportConnection = true;

        /// <summary>
        /// Specifies whether component supports error output or not
        /// </summary>
        public static readonly bool SupportErrorOut = true;

        /// <summary>
        /// Specifies whether component supports data recovery or not
        /// </summary>
        public static readonly bool SupportExternalMetadata = true;

        ///<summary>
        ///Specifies whether pipeline performs asynchronous execution
        ///</summary>
        public static readonly bool IsAsyncTransform = false;

        #region Runtime Connections

        /// <summary>
        /// Defines Runtime Connection Name
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-POSTGRESQL";

        ///<summary>
        ///Defines Runtime Connection Description
        ///</summary>
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-POSTGRESQL for this component";
        #endregion

    }
}
