/*
 * Exposes a settable SslVersion for a connection.
 */
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    public interface ICustomSslSupport
    {
        SslVersion SslVersion { get; set; }
    }
}
