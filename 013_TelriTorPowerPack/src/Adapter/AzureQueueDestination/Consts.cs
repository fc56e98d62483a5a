/*
 * Gathers the constants for the Azure queue destination: the registration metadata read by its
 * DtsPipelineComponent attribute, the capability flags and version passed to QueueComponentBase,
 * and the runtime connection type name with its description.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Azure.Storage.Queue;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureQueueDestination
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Consts
    {
        /// <summary>
        /// This is passed to the base constructor as the version, while the destination's attribute
        /// writes the literal 1 separately, so the two must be changed together.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const String ICO_FILE = GlobalResConsts.ADAPTER_BASE + "AzureQueueDestination.ico";
        public const String HELP_URL = GlobalConst.HELP_URL + "AzureQueueDestination";
        /// <summary>
        /// These flags are static readonly, so they are read at run time rather than copied into
        /// callers at compile time.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public const String CLASSNAME = "AzureQueueDestination";
        public const String DISPLAY_NAME_BASE = "Azure Queue Destination";
        public const string DESCRIPTION = "Azure queue destination can be used to insert, update or delete messages in Azure Storage Queue.";
        public const String DISPLAY_NAME_TOOLBOX = "ZS Azure Queue Destination";
        public const String CONTACT_INFO = DISPLAY_NAME_BASE + GlobalConst.CONTACT_INFO_SUFFIX;

        public const String UI_TYPE_NAME =
   "TelriTor.PowerPack.Adapter.AzureQueueDestination.AzureQueueDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Aliases ComponentConnectionTypes.AZURE_STORAGE, which the destination also uses for its
        /// runtime connection and its description.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = ComponentConnectionTypes.AZURE_STORAGE;
        /// <summary>
        /// Built at compile time by wrapping the connection type name in fixed text.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " for this component";

        /// <summary>
        /// ReinitializeMetaData reads this flag to decide whether to generate input columns.
        /// </summary>
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        //Properties supported by users
        public const AzureQueueDataWriteMode PROP_OPERATION_DEFAULT = AzureQueueDataWriteMode.InsertOnly;
       
    }
}
