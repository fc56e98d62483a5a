/*
 * Exposes settable RetryInfo for a connection.
 */
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    public interface IRetrySupport
    {
        RetryInfo RetryInfo { get; set; }
    }
}
