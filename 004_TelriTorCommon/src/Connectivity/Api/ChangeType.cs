/*
 * Change kinds None (0), Fix, New and Modified.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public enum ChangeType
    {
        None,
        Fix,
        New,
        Modified
    }
}
