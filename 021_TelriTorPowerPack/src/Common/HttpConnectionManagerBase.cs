using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its callers (in no part): the base of the connection managers whose connection
    /// speaks HTTP (HTTP, Salesforce). The REST tasks take the connection of such a manager.
    /// </summary>
    public abstract class HttpConnectionManagerBase : DtsBaseConnection
    {
        /// <summary>
        /// Gives a connection that picks its SSL/TLS version the protocol chosen here, as
        /// SsisHelper.SetSsl does for a single request; the default protocol leaves it as it is.
        /// </summary>
        public static void SetSSlProps(object connection, HttpsSecurityProtocolType sslVer)
        {
            var conn = connection as ICustomSslSupport;
            if (conn != null && sslVer >= HttpsSecurityProtocolType.TlsPlus)
                conn.SslVersion = SsisHelper.GetSslVerFromSecurityProt(sslVer);
        }
    }
}
