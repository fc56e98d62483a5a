/*
 * HTTP connection contract that joins retry, proxy, client certificate, request creation,
 * connection string and connect support. It adds a hook before the response that gets the
 * WebRequest, and one after it that gets the WebResponse and returns a bool. ModifyRequestBody
 * gets the URL, the body and the request info and returns the body string.
 */
using System;
using System.Net;
using TelriTor.Common.Cloud;
using TelriTor.Common.Log;
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    public interface IHttpConnection : IRetrySupport , IProxySupport, IClientCertificateSupport, IHttpCreateRequest, ISupportConnectionString, ISupportConnectionStringFile, ISupportConnect, ICloneable
    {
        bool DisableThirdPartWebRequest { get; set; }
        void BeforeResponse(WebRequest request);
        bool AfterResponse(WebResponse response);
        string ModifyRequestBody(string url, string postdata, HttpRequestInfo httpRequestInfo);
        bool DisableCustomUrl { get; }
    }
}
