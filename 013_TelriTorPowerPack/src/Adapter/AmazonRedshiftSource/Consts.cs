/*
 * Fixed settings for the Amazon Redshift source: component version, support flags, display and
 * description texts, icon resource and editor type. It also holds the runtime connection type
 * shared with the Redshift destination.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.AWS.Redshift;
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

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftSource
{
    public static class Consts
    {
        /// <summary>
        /// Serves as the attribute's CurrentVersion; a stored version below it makes PerformUpgrade
        /// re-create default properties.
        /// </summary>
        public const int CUR_VERSION = 1;
        /// <summary>
        /// Source adapter component type; unlike the destination settings, there is no batch size
        /// default here.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        /// <summary>
        /// Support flags meant for the base constructor, in this order after the component type.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonRedshiftSource";

        public const string CLASSNAME = "AmazonRedshiftSource";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift Source";
        public const string DESCRIPTION = "Amazon Redshift Source can be used to read data from Amazon Redshift database without installing any driver or using S3 bucket as staging area.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift Source";
        public const string CONTACT_INFO = "Amazon Redshift Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonRedshiftSource.ico";

        /// <summary>
        /// Assembly-qualified type name of the editor the designer loads for this source.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonRedshiftSource.AmazonRedshiftSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Same connection type name as the Redshift destination, so both components can use one
        /// connection manager type.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-REDSHIFT";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-REDSHIFT for this component";

    }
}
