/*
 * Defines the Amazon Redshift destination as a PostgreSqlDestinationBase configured from Consts
 * with isPgsql set to false. That setting makes the base use the Redshift license,
 * RedshiftDataRequest and RedshiftConnection.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftDestination
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        CurrentVersion = Consts.CUR_VERSION,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME)]
    public class AmazonRedshiftDestination : PostgreSqlDestinationBase
    {
        /// <summary>
        /// Passes a default batch size of 10000 and reuses the batch size description from
        /// AzureSql_Consts.
        /// </summary>
        public AmazonRedshiftDestination()
            : base(
            Consts.DISPLAY_NAME_BASE,
            Consts.CONTACT_INFO,
            Consts.DESCRIPTION,
            Consts.PROP_RUNTIMECONNECTION,
            Consts.PROP_RUNTIMECONNECTION_DESC,
            Consts.CLASSNAME,
            Consts.COMP_TYPE,
            Consts.SupportErrorOut,
            Consts.SupportConnection,
            Consts.SupportExternalMetadata,
            Consts.IsAsyncTransform,
            10000,
            AzureSql_Consts.PROP_BATCHSIZE_DESC, false)
        {

        }
    }
}
