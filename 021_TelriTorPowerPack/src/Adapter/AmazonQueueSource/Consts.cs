/*
 * Holds the fixed values for the SQS source component: version, source component type, names and
 * descriptions, icon and UI type strings, capability flags, the default batch size and the runtime
 * connection name.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;
using System.Linq;

namespace TelriTor.PowerPack.Adapter.AmazonQueueSource
{
    public static class Consts
    {
        public const int CUR_VERSION = 1; //Increment this after each release

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonQueueSource";

        public const string CLASSNAME = "AmazonQueueSource";
        public const string DISPLAY_NAME_BASE = "Amazon SQS Source";
        public const string DESCRIPTION = "The Amazon SQS Source can be used to read data from Amazon SQS Service.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon SQS Source";// base class name and add ZS prefix so its easy to identify in taskbox
        public const string CONTACT_INFO = "Amazon SQS Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support"; //Contact info for component
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonQueueSource.ico"; //Icon to show in designer

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonQueueSource.AmazonQueueSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        /// <summary>
        /// The default batch size of 10 handed to the base constructor. Because it is a static
        /// field rather than a const, its value is read each time a component is constructed.
        /// </summary>
        public static int PROP_BATCHSIZE_DEFAULT = 10;

        /// <summary>
        /// Uses the same ZS-AWS-STORAGE connection type name as the SQS destination. Runtime
        /// connections are acquired as AmazonStorageConnection.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";


    }
}
