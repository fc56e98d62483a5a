using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter.AmazonRedshiftSource;

namespace TelriTor.PowerPack.Adapter.PostgreSqlSource
{
    /// <summary>
    /// PostgreSQL source adapter based on the AdoNet source base
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PostgreSqlSource : PostgreSqlSourceBase
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public PostgreSqlSource() : base(Consts.DISPLAY_NAME_BASE, Consts.CONTACT_INFO, Consts.DESCRIPTION,
            Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC, Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection,
            Consts.SupportExternalMetadata, Consts.IsAsyncTransform, 2000, ComConsts.CONN_NAME_OLEDB, true)
        {
        }
    }
}
