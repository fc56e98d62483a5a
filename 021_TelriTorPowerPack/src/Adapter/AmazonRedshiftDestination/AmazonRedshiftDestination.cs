using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts;
using Microsoft.SqlServer.Dts.Design;
using System.Runtime.CompilerServices;
using TelriTor.PowerPack.Adapter.AmazonRedshiftDestination;
using TelriTor.Common;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftDestination
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
           CurrentVersion = Consts.CUR_VERSION, //This is component version shown in SSIS Designer (You can have multiple versions in Designer)
           DisplayName = "ZS Amazon Redshift Destination", //Optional (inherits name from class name and adds space between Capital letters (like here we would have shown "Jira Destination"  - also remove ita if matches exactly classname
           Description = Consts.DESCRIPTION, //Optional - Show description in SSIS designer
           ComponentType = ComponentType.DestinationAdapter, //Type of component
           IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonRedshiftDestination.ico",
           UITypeName = Consts.UI_TYPE_NAME

           )]
    public class AmazonRedshiftDestination : PostgreSqlDestinationBase
    {
        /// <summary>
        /// The final false selects Redshift rather than PostgreSQL in the shared base class. The
        /// batch size default comes from Consts.PROP_BATCHSIZE_DEFAULT, which is 10000.
        /// </summary>
        public AmazonRedshiftDestination() : base(Consts.DISPLAY_NAME_BASE, Consts.CONTACT_INFO, Consts.DESCRIPTION ,Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC, Consts.CLASSNAME, Consts.COMP_TYPE,  Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata,  Consts.IsAsyncTransform, Consts.PROP_BATCHSIZE_DEFAULT, "Batch size (number of rows to write in a single batch)", false)
        {
        }
    }
}
