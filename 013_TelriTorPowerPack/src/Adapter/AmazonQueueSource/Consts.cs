/*
 * Static settings for the Amazon SQS source: component version, default batch size and the support
 * flags handed to the base constructor. It also holds the names, description, icon resource and
 * editor type read by the DtsPipelineComponent attribute and Initialize.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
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

namespace TelriTor.PowerPack.Adapter.AmazonQueueSource
{
    public static class Consts
    {
        /// <summary>
        /// Serves as the attribute's CurrentVersion; packages stored with a lower version go
        /// through PerformUpgrade.
        /// </summary>
        public const int CUR_VERSION = 1;
        /// <summary>
        /// Default batch size of 10, passed to the base constructor. Because it is static rather
        /// than const, its value is read when the component is constructed.
        /// </summary>
        public static int PROP_BATCHSIZE_DEFAULT = 10;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        /// <summary>
        /// Passed, in this order, after the component type to the base constructor.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonQueueSource";

        public const string CLASSNAME = "AmazonQueueSource";
        public const string DISPLAY_NAME_BASE = "Amazon SQS Source";
        public const string DESCRIPTION = "The Amazon SQS Source can be used to read data from Amazon SQS Service.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon SQS Source";
        public const string CONTACT_INFO = "Amazon SQS Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonQueueSource.ico";

        /// <summary>
        /// Assembly-qualified type name of the editor the designer opens for this source.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonQueueSource.AmazonQueueSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";

    }
}
