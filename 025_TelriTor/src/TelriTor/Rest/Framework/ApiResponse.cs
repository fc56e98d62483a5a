using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// Body, status code and headers of one HTTP response.
    /// </summary>
    public class ApiResponse : IApiResponse
    {
        public string Raw { get; set; }
        public int StatusCode { get; set; }
        public string Headers { get; set; }
    }
}
