/*
 * Builds a WebRequest from a URL and HttpRequestInfo.
 */
using System.Net;
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    public interface IHttpCreateRequest
    {
        WebRequest CreateWebRequest(string url, HttpRequestInfo info);
    }
}
