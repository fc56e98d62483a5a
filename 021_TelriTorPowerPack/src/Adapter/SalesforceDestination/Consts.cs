using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Crm.Salesforce;
using TelriTor.PowerPack.CrmData;

namespace TelriTor.PowerPack.Adapter.SalesforceDestination
{
    /// <summary>
    /// Generic Salesforce Destination extends CRM Destination Base class.
    /// It can combine any external columns at runtime
    /// </summary>
    public class Consts : SfConsts
    {
        #region Meta Data

        /// <summary>
        /// Component version number (used to apply changes while upgrading)
        /// </summary>
        public const int CUR_VERSION = 7;

        /// <summary>
        /// Default batch size
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 200;

        /// <summary>
        /// Component type source/destination
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        /// <summary>
        /// Component Help URL which will be shown if user presses F1
        /// </summary>
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SalesforceDestination";

        /// <summary>
        /// Component class name
        /// </summary>
        public const string CLASSNAME = "SalesforceDestination";

        /// <summary>
        /// Component Display Name
        /// </summary>
        public const string DISPLAY_NAME_BASE = "Salesforce Destination";

        /// <summary>
        /// Component Description
        /// </summary>
        public const string DESCRIPTION = "Salesforce destination can be used to Bulk Insert, Bulk Update, Bulk Delete and Bulk Upsert data to Salesforce in bulk.";

        /// <summary>
        /// Component Display Name in SSIS Toolbox
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        /// <summary>
        /// Contact Information
        /// </summary>
        public const string CONTACT_INFO = "Salesforce Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

        /// <summary>
        /// Specifies Resource Path of icon displayed in SSIS designer
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SalesforceDestination.ico";

        /// <summary>
        /// Used to specify custom editor (UI) type name for this component
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SalesforceDestination.SalesforceDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Defines Runtime Connection Name
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-SALESFORCE";

        ///<summary>
        ///Defines Runtime Connection Description
        ///</summary>
        public const string PROP_RUNTIMECONNECTION_DESC = "Runtime connection for this component";
        #endregion

        #region common Properties


        /// <summary>
        /// Insert is the default write mode; Update, Upsert and Delete need key columns checked in
        /// Validate.
        /// </summary>
        public const SalesforceDataWriteMode PROP_OPERATION_DEFAULT = SalesforceDataWriteMode.Insert;
        #endregion
    }
}
