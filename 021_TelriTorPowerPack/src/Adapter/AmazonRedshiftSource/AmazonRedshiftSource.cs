using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common.Util;
using TelriTor.PowerPack.Common;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftSource
{
    /// <summary>
    /// Run-Time and Editor Code.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Amazon Redshift Source"
    , Description = "Amazon Redshift Source can be used to read data from Amazon Redshift database without installing any driver or using S3 bucket as staging area."
    , IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonRedshiftSource.ico"
    , ComponentType = ComponentType.SourceAdapter
    , UITypeName = "TelriTor.PowerPack.Adapter.AmazonRedshiftSource.AmazonRedshiftSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
    , CurrentVersion = 1
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonRedshiftSource : PostgreSqlSourceBase
    {
        /// <summary>
        /// Reading is done by PostgreSqlSourceBase. This class passes its names, runtime connection
        /// and flags, a value of 2000 where the destination passes its default batch size, an empty
        /// string and false. Nothing else is overridden, so behavior changes belong in the base
        /// class.
        /// </summary>
        public AmazonRedshiftSource() : base(Consts.DISPLAY_NAME_BASE, 
                                             Consts.CONTACT_INFO, 
                                             Consts.DESCRIPTION,
                                             Consts.PROP_RUNTIMECONNECTION, 
                                             Consts.PROP_RUNTIMECONNECTION_DESC, 
                                             Consts.CLASSNAME,
                                             ComponentType.SourceAdapter, 
                                             Consts.SupportErrorOut,
                                             Consts.SupportConnection, 
                                             Consts.SupportExternalMetadata, 
                                             Consts.IsAsyncTransform, 
                                             2000,
                                             ""
                                             ,false
            )
        {
        }
    }
}
