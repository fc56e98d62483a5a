/*
 * Holds the compile-time constants that the Dynamics CRM destination component uses for its SSIS
 * registration attribute, help link and connection type key, along with the names, descriptions
 * and defaults of its custom properties. Because these are const values, they are copied into
 * every assembly that uses them when it is compiled, so any assembly that reads them must be
 * rebuilt after a change. The class derives from DynamicsCrmConsts, so it also exposes whatever
 * that class declares.
 */
using System;

using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.CrmData;
using TelriTor.Crm.DynamicsCrm;

namespace TelriTor.PowerPack.Adapter.DynamicsCrmDestination
{
    // Consts for the "component"
    public class Consts : DynamicsCrmConsts
    {
        /// <summary>
        /// Stamped into the component attribute as CurrentVersion; SSIS sends packages saved with a
        /// lower version through PerformUpgrade when they load, so raise it whenever the persisted
        /// properties change.
        /// </summary>
        public const int CUR_VERSION = 6; // aka(Version Indicator)

        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=DynamicsCrmDestination";
        /// <summary>
        /// Also feeds ICO_FILE below, so the embedded icon resource must carry this same name.
        /// </summary>
        public const string CLASSNAME = "DynamicsCrmDestination";//Do not change this, if existing user dtsx need to be updated. After PerformUpgrade() call, set this to new value for version migration.
        public const string DISPLAY_NAME_BASE = "Dynamics CRM Destination (CRM, D365, Dataverse, PowerApps)";
        public const string DESCRIPTION = "Dynamics CRM destination can be used to Bulk Insert, Bulk Update, Bulk Delete and Bulk Upsert data to Microsoft Dynamics CRM Service (Online / On-Premises) --OR-- Modern Dataverse / PowerApps Tables (formally known as CDS).";
        /// <summary>
        /// Joined at compile time, so the toolbox label is always the prefix, a space, then
        /// DISPLAY_NAME_BASE.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter." + CLASSNAME + ".ico";
        /// <summary>
        /// Assembly-qualified type name of the designer editor; the assembly name, version, culture
        /// and key token must all match the deployed UI assembly, or the editor type cannot be
        /// resolved.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DynamicsCrmDestination.DynamicsCrmDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Connection manager type key the component asks for; it must equal the key the matching
        /// connection type registers under.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-DYNAMICS-CRM";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " for this component";

        /// <summary>
        /// Write mode applied when the user has not chosen one: records are inserted.
        /// </summary>
        public const DynamicsCrmDataWriteMode PROP_OPERATION_DEFAULT = DynamicsCrmDataWriteMode.Insert;

        /// <summary>
        /// Rows sent per request, 200 here against 2000 in the source constants, so writes go out
        /// in smaller batches than reads.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 200;
        public const string PROP_BATCHSIZE_DESC = "How many rows you want to send in each request.";
        

        public const string PROP_UPSERT_KEY_FIELD_DESC = "Update / Upsert Key Field name. Enter Primary Key or Alternate Key. Alternate key field based on which you want to perform Upsert action (this field must be mapped on column mappings). Here is how you can define Alternate Key for an entity (i.e. Table) https://technet.microsoft.com/library/29e53691-0b18-4fde-a1d0-7490aa227898.aspx or https://msdn.microsoft.com/en-us/library/dn932139.aspx";
        /// <summary>
        /// The empty default means no key field is set; the description asks users to enter one for
        /// Update and Upsert.
        /// </summary>
        public const string PROP_UPSERT_KEY_FIELD_DEFAULT = "";
        public const string PROP_EnableDuplicateDetection = "EnableDuplicateDetection";



        public const string PROP_EnableDuplicateDetection_DESC = "Set this to true if you do not want to allow duplicate records during the Insert, Upsert, or Update operation (By default, duplicate records are allowed). After setting this option to true, you must test the process to see Duplicate detection rule is triggered correctly or not. Depending on which entity you choose you may or may not have the duplicate detection rule set, some entities like accounts, contacts, and leads may already have this type of rule setup but not other entities (Check your Duplicate Detection Rules in the entity if duplicate detection fails). Behind the scene setting this EnableDuplicateDetection=true sends SuppressDuplicateDetection=false in the CRM API call.";
        /// <summary>
        /// Off by default, which matches the description's note that duplicates are allowed unless
        /// the user turns this on.
        /// </summary>
        public const bool PROP_EnableDuplicateDetection_DEFAULT = false;

        /// <summary>
        /// The name stored in the package is SolutionUniqueName even though the constant says
        /// ApplyToSolution; code that reads the property has to use this string.
        /// </summary>
        public const string PROP_ApplyToSolution = "SolutionUniqueName" ; 
        
        public const string PROP_ApplyToSolution_DESC = "A String that specifies the unique name of the solution to which the operation applies. .";
        /// <summary>
        /// Empty means no solution name is supplied.
        /// </summary>
        public const string PROP_ApplyToSolution_DEFAULT = "";

        public const string PROP_USE_DEFAULT_IF_LOOKUP_FAILS = "UseDefaultIfLookupFails";
        public const string PROP_USE_DEFAULT_IF_LOOKUP_FAILS_DESC = "Use default value (or null value) when text to id lookup fails for any entity lookup or OptionSet (drop down style value)";
        /// <summary>
        /// Off by default, so a failed text-to-id lookup is not silently replaced with a default or
        /// null value.
        /// </summary>
        public const bool PROP_USE_DEFAULT_IF_LOOKUP_FAILS_DEFAULT = false;
    }
}
