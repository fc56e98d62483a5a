/*
 * Fixed settings for the Amazon Redshift destination: version, default batch size, support flags,
 * display texts, icon resource, editor type and runtime connection type. AmazonRedshiftDestination
 * passes these to PostgreSqlDestinationBase.
 */
using System;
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

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftDestination
{
    public class Consts
    {
        /// <summary>
        /// Serves as the attribute's CurrentVersion; it decides whether PerformUpgrade re-creates
        /// default properties.
        /// </summary>
        public const int CUR_VERSION = 1;

        /// <summary>
        /// 10000 rows per batch, the same number the destination passes directly to its base.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 10000;

        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        /// <summary>
        /// SupportExternalMetadata is also read directly by
        /// PostgreSqlDestinationBase.ReinitializeMetaData to decide whether input columns are
        /// generated.
        /// </summary>
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonRedshiftDestination";

        public const string CLASSNAME = "AmazonRedshiftDestination";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift Destination";
        public const string DESCRIPTION = "Amazon redshift destination can be used to insert data to Redshift Table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift Destination";
        public const string CONTACT_INFO = "Amazon Redshift Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonRedshiftDestination.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonRedshiftDestination.AmazonRedshiftDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Runtime connection type that CreateCustom in the base registers, together with the
        /// description below.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-REDSHIFT";
        public const string PROP_RUNTIMECONNECTION_DESC = "Amazon redshift connection for this component";
    }
}
