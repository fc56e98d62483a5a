/*
 * Holds raw text, an integer status code and a headers string for one response.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiResponse
    {
        string Raw { get; set; }
        int StatusCode { get; set; }
        string Headers { get; set; }
    }
}
