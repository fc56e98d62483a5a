/*
 * Returns an API configuration as a string for a given provider.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiConfigFetcher
    {
        string GetConfigString(ApiProvider provider);
    }
}
