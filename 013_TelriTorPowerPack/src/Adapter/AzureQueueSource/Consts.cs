/*
 * Supplies registration metadata, capability flags and defaults for a component that reads from an
 * Azure Storage queue. These cover the toolbox and display names, description, UI type, icon and
 * help paths, the Azure Storage runtime connection name with its description, and a default batch
 * size.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureQueueSource
{
    public static class Consts
    {
        /// <summary>
        /// A compile-time version constant that an attribute can read as CurrentVersion.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.Transform;

        public const
            String ICO_FILE = GlobalResConsts.ADAPTER_BASE +  "AzureQueueSource.ico";

        public const String HELP_URL = GlobalConst.HELP_URL + "AzureQueueSource";
        /// <summary>
        /// These flags are static readonly, so they are read at run time rather than inlined into
        /// callers.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;

        public const String CLASSNAME = "AzureQueueSource";
        public const String DISPLAY_NAME_BASE = "Azure Queue Source";
        public const string DESCRIPTION = "The Azure Queue Source can be used to read data from Azure Storage Queue.";
        public const String DISPLAY_NAME_TOOLBOX = "ZS Azure Queue Source";
        /// <summary>
        /// The value is the base display name joined with the shared suffix at compile time.
        /// </summary>
        public const String CONTACT_INFO = DISPLAY_NAME_BASE + GlobalConst.CONTACT_INFO_SUFFIX;

        public const String UI_TYPE_NAME =
  "TelriTor.PowerPack.Adapter.AzureQueueSource.AzureQueueSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Uses the same Azure Storage connection type name as the queue destination.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = ComponentConnectionTypes.AZURE_STORAGE;
        /// <summary>
        /// Built at compile time by wrapping the connection type name in fixed text.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " for this component";

        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        //Properties supported by users
        public static int PROP_BATCHSIZE_DEFAULT = 32; //Read 32 rows before releasing rows to pipeline
    }
}
