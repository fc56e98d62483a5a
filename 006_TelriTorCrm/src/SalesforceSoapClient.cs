/*
 * Builds the HTTP requests for a SOAP client from the settings of an injected connection.
 * GetWebRequest creates a request descriptor, applies proxy, client certificate, TLS and timeout
 * settings depending on the connection's concrete type, and wraps the result in a gzip-capable
 * request. GetWebResponse then passes the response, together with the descriptor saved by the
 * latest GetWebRequest call, to a logging helper. Because that descriptor is held in a field,
 * logging assumes each response follows its own request on the same instance.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace TelriTor.Crm
{
    internal class SalesforceSoapClient : TelriTor.Crm.SdfcPartnerApi.SforceService
    {
        private TelriTor.Common.Connectivity.IHttpConnection connection;
        /// <summary>
        /// Set on each GetWebRequest call and read back when the response is logged, so it
        /// describes only the most recent request.
        /// </summary>
        private TelriTor.Common.Web.HttpRequestInfo requestInfo;
        public SalesforceSoapClient(TelriTor.Common.Connectivity.IHttpConnection httpConnection)
        {
            connection = httpConnection;
            EnableDecompression = true;
        }

        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            requestInfo = new TelriTor.Common.Web.HttpRequestInfo()
            {
                RequestUrl = uri.ToString(),
                ClientCertificate = connection.ClientCertificateInfo,
                EnableRequestCompression = true
            };
            requestInfo.Proxy = connection.Proxy;

            if (connection is TelriTor.Common.Connectivity.HttpConnectionBase httpConnectionBase)
            {
                // The TLS version and the third-party request option are set only for base-class
                // connections that do not use a web proxy.
                if (!httpConnectionBase.UseWebProxy)
                {
                    requestInfo.SslVersion = TelriTor.Common.Web.SslVersion.Default;
                    requestInfo.UseThirdPartyWebRequest = !connection.DisableThirdPartWebRequest;
                }
            }
            System.Net.WebRequest secureRequest = TelriTor.Common.WebUtil.CreateSecureWebRequest(uri.ToString(), requestInfo);
            // Ensures a GzipWebRequest is always returned, by wrapping the helper's request when
            // it is a plain one.
            if (!(secureRequest is TelriTor.Common.Web.GzipWebRequest webRequest))
            {
                webRequest = new TelriTor.Common.Web.GzipWebRequest(secureRequest);
            }
            TelriTor.Common.WebUtil.EnableCompression(secureRequest);

            if (connection is TelriTor.Common.Connectivity.HttpConnectionBase baseConnection)
            {
                baseConnection.SetClientCertificate(webRequest);
                baseConnection.SetWebRequestProxy(webRequest, requestInfo);
            }
            if (connection is TelriTor.Crm.Salesforce.SalesforceConnection salesforceConnection)
            {
                // Salesforce connections apply the same timeout to the request and to the
                // descriptor used for logging.
                webRequest.Timeout = salesforceConnection.TimeoutInMiliseconds;
                if (requestInfo != null)
                {
                    requestInfo.RequestTimeoutMs = salesforceConnection.TimeoutInMiliseconds;
                }
            }
            return webRequest;
        }

        protected override System.Net.WebResponse GetWebResponse(System.Net.WebRequest request)
        {
            System.Net.WebResponse webResponse = base.GetWebResponse(request);
            bool flag = TelriTor.Common.LcMgr.GetEnableHttpLogFlag();
            bool logResponse = false;
            // Response bodies are logged only when HTTP logging as a whole is enabled.
            if (flag)
            {
                logResponse = TelriTor.Common.LcMgr.GetLogHttpResponseFlag();
            }
            MemoryStream responseStream = null;
            string status = null;
            TelriTor.Common.WebUtil.LogRequestResponse(requestInfo, flag, logResponse, null, webResponse, responseStream, status);
            return webResponse;
        }

        protected override System.Xml.XmlReader GetReaderForMessage(System.Web.Services.Protocols.SoapClientMessage message, int bufferSize)
        {
            return base.GetReaderForMessage(message, bufferSize);
        }
    }
}
