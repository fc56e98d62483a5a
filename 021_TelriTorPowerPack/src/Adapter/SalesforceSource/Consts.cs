using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Crm.Salesforce;
using TelriTor.PowerPack.CrmData;

/// <summary>
/// Contains component level constants such as CurrentVersion,IconResource,UITypeName etc
/// </summary>
namespace TelriTor.PowerPack.Adapter.SalesforceSource
{
    /// <summary>
    /// Contains component level constants such as CurrentVersion,IconResource,UITypeName etc
    /// </summary>
    public class Consts : SfConsts
    {
        /// <summary>
        /// Component version number (used to apply changes while upgrading)
        /// </summary>
        public const int CUR_VERSION = 3;

        /// <summary>
        /// Component type source/destination
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        /// <summary>
        /// Component Help URL which will be shown if user presses F1
        /// </summary>
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SalesforceSource";

        /// <summary>
        /// Component class name
        /// </summary>
        public const string CLASSNAME = "SalesforceSource";

        /// <summary>
        /// Component Display Name
        /// </summary>
        public const string DISPLAY_NAME_BASE = "Salesforce Source";

        /// <summary>
        /// Component Description
        /// </summary>
        public const string DESCRIPTION = "Salesforce Source can read data in bulk from Salesforce Service using Table or SOQL Query mode.";

        /// <summary>
        /// Component Display Name in SSIS Toolbox
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        /// <summary>
        /// Contact Information
        /// </summary>
        public const string CONTACT_INFO = "Salesforce Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

        /// <summary>
        /// Specifies Resource Path of icon displayed in SSIS designer
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SalesforceSource.ico";

        /// <summary>
        /// Used to specify custom editor (UI) type name for this component
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SalesforceSource.SalesforceSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Defines Runtime Connection Name
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-SALESFORCE";

        /// <summary>
        /// Defines Runtime Connection Description
        /// </summary>
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-SALESFORCE for this component";
        /// <summary>
        /// Description shown for the AccessMode property; the property itself is created with the
        /// shared CrmConsts name, so only this text is specific to the source.
        /// </summary>
        public const string PROP_ACCESSMODE_DESC = "AccessMode for Salesforce Data";
        /// <summary>
        /// Table mode is the default when the property is missing, both at creation and when read
        /// back into the request.
        /// </summary>
        public const SalesforceDataAccessMode PROP_ACCESSMODE_DEFAULT = SalesforceDataAccessMode.Table;
        /// <summary>
        /// Rows fetched per request unless the user changes it; passed to the base class as the
        /// default batch size in the constructor.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 2000;
        public const string PROP_BATCHSIZE_DESC = "How many rows you want to fetch in each request.";
    }
}
