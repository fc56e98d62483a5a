/*
 * Holds the fixed settings for the Amazon SQS destination: component version, batch and operation
 * defaults, and the support flags passed to the base constructor. It also holds the names,
 * description, icon resource and editor type that the DtsPipelineComponent attribute and
 * Initialize read.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.AWS.SQS;
using TelriTor.AWS.Storage;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.DtsHelper;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common.Data.Providers;
using TelriTor.PowerPack.Common.Data;
using TelriTor.PowerPack.Common.Runtime;
using TelriTor.PowerPack.Common.Update;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Adapter.AmazonQueueDestination
{
    public class Consts
    {
        /// <summary>
        /// Serves as the attribute's CurrentVersion and is compared with the version stored in a
        /// package; raising it makes older packages go through PerformUpgrade.
        /// </summary>
        public const int CUR_VERSION = 1;

        /// <summary>
        /// Default batch size of 32, the same number the destination passes to its base
        /// constructor.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 32;
        public const AmazonQueueDataWriteMode PROP_OPERATION_DEFAULT = AmazonQueueDataWriteMode.Insert;

        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        /// <summary>
        /// These read-only flags are passed, in this order, after the component type to the base
        /// constructor. SupportExternalMetadata also decides whether ReinitializeMetaData generates
        /// input columns.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonQueueDestination";

        public const string CLASSNAME = "AmazonQueueDestination";
        public const string DISPLAY_NAME_BASE = "Amazon SQS Destination";
        public const string DESCRIPTION = "Amazon queue destination can be used to insert, update or delete messages in Amazon Storage Queue.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon SQS Destination";
        public const string CONTACT_INFO = "Amazon SQS Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonQueueDestination.ico";

        /// <summary>
        /// Assembly-qualified type name the designer loads to open the component editor.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonQueueDestination.AmazonQueueDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";

    }
}
