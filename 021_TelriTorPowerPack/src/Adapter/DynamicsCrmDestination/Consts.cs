/*
 * Constants for the Dynamics CRM destination adapter. They cover its version, component type,
 * display text, icon and designer UI type, plus the names, descriptions and defaults of its custom
 * properties. The class derives from DynamicsCrmConsts, so shared names such as the property keys
 * live there, and code reading through Consts sees both sets. Because nearly all members are
 * const, their values are copied into every assembly that reads them at compile time. A changed
 * value therefore takes effect only where that code is rebuilt.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.PowerPack.CrmData;

namespace TelriTor.PowerPack.Adapter.DynamicsCrmDestination
{
    public class Consts : TelriTor.PowerPack.CrmData.DynamicsCrmConsts
    {
        /// <summary>
        /// Component version for the destination. The sibling components in this document compare
        /// their current version with ComponentMetaData.Version in PerformUpgrade, and a stored
        /// version below it triggers property re-creation.
        /// </summary>
        public const int CUR_VERSION = 6;
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=DynamicsCrmDestination";
        public const string CLASSNAME = "DynamicsCrmDestination";
        public const string DISPLAY_NAME_BASE = "Dynamics CRM Destination (CRM, D365, Dataverse, PowerApps)";


        public const string DESCRIPTION = "Dynamics CRM destination can be used to Bulk Insert, Bulk Update, Bulk Delete and Bulk Upsert data to Microsoft Dynamics CRM Service (Online / On-Premises) --OR-- Modern Dataverse / PowerApps Tables (formally known as CDS).";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dynamics CRM Destination (CRM, D365, Dataverse, PowerApps)";
        public const string CONTACT_INFO = "Dynamics CRM Destination (CRM, D365, Dataverse, PowerApps); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.DynamicsCrmDestination.ico";
        /// <summary>
        /// Assembly-qualified name of the designer UI type. The type name, assembly name, version,
        /// culture and token must match the deployed UI assembly, or the designer cannot load the
        /// editor.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DynamicsCrmDestination.DynamicsCrmDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Connection manager type this adapter asks for. The source adapter uses the same string,
        /// so both adapters can share one connection manager.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-DYNAMICS-CRM";

        /// <summary>
        /// Built from PROP_RUNTIMECONNECTION by const concatenation, so renaming the connection
        /// type updates this text as well.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION_DESC =
            "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " for this component";

        /// <summary>
        /// Write operation a new destination starts with. Changing it only affects components
        /// created afterwards, not settings already stored in packages.
        /// </summary>
        public const DynamicsCrmDataWriteMode PROP_OPERATION_DEFAULT = DynamicsCrmDataWriteMode.Insert;

        /// <summary>
        /// Default rows per write request. It is ten times smaller than the source's default fetch
        /// size of 2000, so a 1,000-row load at default settings needs 5 write requests but a
        /// single read request.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 200;

        public const string PROP_BATCHSIZE_DESC = "How many rows you want to send in each request.";

        public const string PROP_UPSERT_KEY_FIELD_DESC =
            "Update / Upsert Key Field name. Enter Primary Key or Alternate Key. Alternate key field based on which you want to perform Upsert action (this field must be mapped on column mappings). Here is how you can define Alternate Key for an entity (i.e. Table) https://technet.microsoft.com/library/29e53691-0b18-4fde-a1d0-7490aa227898.aspx or https://msdn.microsoft.com/en-us/library/dn932139.aspx";

        public const string PROP_UPSERT_KEY_FIELD_DEFAULT = "";


        /// <summary>
        /// Property key stored in package metadata. Renaming it would stop existing packages from
        /// finding their saved value.
        /// </summary>
        public const string PROP_EnableDuplicateDetection = "EnableDuplicateDetection";

        public const string PROP_EnableDuplicateDetection_DESC =
            "Set this to true if you do not want to allow duplicate records during the Insert, Upsert, or Update operation (By default, duplicate records are allowed). After setting this option to true, you must test the process to see Duplicate detection rule is triggered correctly or not. Depending on which entity you choose you may or may not have the duplicate detection rule set, some entities like accounts, contacts, and leads may already have this type of rule setup but not other entities (Check your Duplicate Detection Rules in the entity if duplicate detection fails). Behind the scene setting this EnableDuplicateDetection=true sends SuppressDuplicateDetection=false in the CRM API call.";

        public const bool PROP_EnableDuplicateDetection_DEFAULT = false;

        /// <summary>
        /// The property key is "SolutionUniqueName", not the constant's own name, and this key
        /// string is what gets stored.
        /// </summary>
        public const string PROP_ApplyToSolution = "SolutionUniqueName";

        public const string PROP_ApplyToSolution_DESC =
            "A String that specifies the unique name of the solution to which the operation applies. .";

        public const string PROP_ApplyToSolution_DEFAULT = "";

        /// <summary>
        /// Property key for the lookup-failure fallback. It defaults to false, so the fallback is
        /// off unless a user turns it on.
        /// </summary>
        public const string PROP_USE_DEFAULT_IF_LOOKUP_FAILS = "UseDefaultIfLookupFails";
        public const string PROP_USE_DEFAULT_IF_LOOKUP_FAILS_DESC = "Use default value (or null value) when text to id lookup fails for any entity lookup or OptionSet (drop down style value)";
        public const bool PROP_USE_DEFAULT_IF_LOOKUP_FAILS_DEFAULT = false;
    }
}
