/*
 * A WebClient whose HTTP requests send the user agent from WebUtil.GetUserAgent and decompress
 * gzip or deflate responses automatically.
 */
using System;
using System.Net;
using TelriTor.Common;

namespace TelriTor.Common
{
  class MyWebClient : WebClient
    {
        protected override WebRequest GetWebRequest(Uri address)
        {
          // The cast only succeeds for HTTP or HTTPS addresses; any other scheme throws here.
          var req=(HttpWebRequest)base.GetWebRequest(address);
            req.UserAgent = WebUtil.GetUserAgent();
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            return req;
        }


    }
}
