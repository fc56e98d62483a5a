using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter.AmazonRedshiftDestination;

namespace TelriTor.PowerPack.Adapter.PostgreSqlDestination
{
    /// <summary>
    /// PostgreSQL destination adapter based on the AdoNet destination base
    /// </summary>
    [DtsPipelineComponentAttribute(
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME
        )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PostgreSqlDestination : PostgreSqlDestinationBase
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public PostgreSqlDestination() : base(Consts.DISPLAY_NAME_BASE, Consts.CONTACT_INFO,
            Consts.DESCRIPTION, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC, Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut,
            Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.PROP_BATCHSIZE_DEFAULT,
            ComConsts.CONN_NAME_OLEDB, true)
        {
        }
    }
}
