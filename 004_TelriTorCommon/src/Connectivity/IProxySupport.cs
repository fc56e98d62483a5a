/*
 * Exposes settable ProxyInfo for a connection.
 */
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    public interface IProxySupport
    {
        ProxyInfo Proxy { get; set; }
    }
}
