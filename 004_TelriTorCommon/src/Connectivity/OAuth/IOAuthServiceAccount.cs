/*
 * Exposes read-only notes text for an OAuth service account.
 */
namespace TelriTor.Common.Connectivity.OAuth
{
    public interface IOAuthServiceAccount
    {
        string Notes { get; }
    }

}
