/*
 * Collects the constants for the SQS destination: version, component type, names, descriptions,
 * icon and UI type strings, the runtime connection name and prompt, capability flags, the default
 * batch size and the default operation.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;
using System.Collections.Generic;
using TelriTor.AWS.SQS;

namespace TelriTor.PowerPack.Adapter.AmazonQueueDestination
{
    public class Consts
    {
        public const int CUR_VERSION = 1; //Increment this after each release
        /// <summary>
        /// The batch size given to QueueComponentBase: 32 records per batch unless the user changes
        /// it.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 32;

        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter; //Source=1 OR Destination=2
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonQueueDestination";

        public const string CLASSNAME = "AmazonQueueDestination";
        public const string DISPLAY_NAME_BASE ="Amazon SQS Destination";
        public const string DESCRIPTION = "Amazon queue destination can be used to insert, update or delete messages in Amazon Storage Queue.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon SQS Destination";// base class name and add ZS prefix so its easy to identify in taskbox
        public const string CONTACT_INFO = "Amazon SQS Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support"; //Contact info for component
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonQueueDestination.ico"; //Icon to show in designer

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonQueueDestination.AmazonQueueDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Passed to CreateRuntimeConnections, together with the description below, as the runtime
        /// connection the user selects. At acquire time it is resolved as an
        /// AmazonStorageConnection.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        /// <summary>
        /// Holds SendMessage, the same default that the destination writes out literally when it
        /// creates and reads the Operation property.
        /// </summary>
        public const AmazonQueueDataWriteMode PROP_OPERATION_DEFAULT = AmazonQueueDataWriteMode.SendMessage;
    }
}
