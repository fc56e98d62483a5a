/*
 * Reports whether a connection is currently connected.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportConnectionStatus
    {
        bool IsConnected { get; }
    }
}
