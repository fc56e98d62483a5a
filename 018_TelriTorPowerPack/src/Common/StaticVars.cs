using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Values the editors share.
    /// </summary>
    public static class StaticVars
    {
        /// <summary>
        /// The product named as the source of the help links the editors open.
        /// </summary>
        public static readonly string ProductTokenId = ProductCode.SSISPowerPack.ToString();

        /// <summary>
        /// The connection kinds each kind of editor offers.
        /// </summary>
        public static readonly ConnectionTypeHelper compHelper = new ConnectionTypeHelper();

        public class ConnectionTypeHelper
        {
            /// <summary>
            /// Creation names of the connections a file task reads from (comma-separated, as the
            /// path pickers take them).
            /// </summary>
            public string FileTasksCompatiblConnectionStr => GlobalConsts.CONN_TYPE_FILE + "," + GlobalConsts.CONN_TYPE_FLATFILE;
        }
    }
}
