using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// Define proxy support for sockets layer (i.e. SFTP, FTP, TCP, UDP etc..)
    /// </summary>
    public interface ISockProxySupport
    {
        /// <summary>
        /// Reports whether the proxy option applies to this connection; check it before setting
        /// Proxy.
        /// </summary>
        bool HasEnableProxyOption { get; }
        ProxyInfo Proxy { get; set; }
    }
}
