/*
 * Sends a data request through the connection's request settings and returns the response text.
 * Only GA4 connections with a GoogleDataRequest get a JSON body, taken from GetBody.
 */
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.GoogleData.GoogleAnalytics;

namespace TelriTor.GoogleData.Common
{
    public static class GoogleDataRestHelper
    {
        public static string GetProfiles(GoogleDataConnection conn)
        {
            return "";
        }


        public static void GetTokenInfo()
        {
        }

        public static string GetData(string url, GoogleDataConnection conn, GoogleDataRequest request = null)
        {
            string body = string.Empty;
            // For v3 the whole query sits in the URL, so the body stays empty.
            if (conn.IsGa4)
            {
                if (request != null)
                    body = request.GetBody();
            }

            HttpRequestInfo reqInfo = conn.CreateRequestInfoForData(body);

            return WebUtil.GetResponseText(url, reqInfo);
        }
    }
}
