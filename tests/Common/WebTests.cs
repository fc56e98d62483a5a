using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using Xunit;

namespace TelriTor.Tests.Common
{
    public class WebTests
    {
        [Fact]
        public void HeadersRaw_PutsSeparatorOnlyBetweenEntries()
        {
            var headers = new NameValueCollection { { "A", "1" }, { "B", "2" } };
            Assert.Equal("A: 1\r\nB: 2", HttpRequestInfo.GetHeadersRaw(headers));
            Assert.Equal("A: 1|B: 2", HttpRequestInfo.GetHeadersRaw(headers, "|"));
        }

        [Theory]
        [InlineData(false, "Accept: a/b\r\nX-Key: k1", null, "a/b")]
        [InlineData(true, "Accept: a/b\r\nX-DataPipe-Format: Text", "Text", "a/b")]
        public void SetRequestHeadersRaw_ParsesLinesAndReplacesOrKeepsExisting(bool update, string raw, string format, string accept)
        {
            var info = new HttpRequestInfo();
            info.SetRequestHeadersRaw(raw, "\r\n", false, update);
            Assert.Equal(format, info.GetHeaderValue("X-DataPipe-Format"));
            Assert.Equal(accept, info.GetHeaderValue("Accept"));
            Assert.Equal(update, info.HeaderExists("X-DataPipe-DataSrcType"));
        }

        [Fact]
        public void HeadersXml_RoundTripsToRaw()
        {
            var info = new HttpRequestInfo();
            info.SetRequestHeadersRaw("A: x<y||B: 2", "||", true);
            string xml = info.GetRequestHeadersAsXml();
            Assert.Equal("x<y", HttpRequestInfo.ParseHeaderStringXmlOrRaw(xml)["A"]);
            Assert.Equal("A: x<y\nB: 2", HttpRequestInfo.ConvertXmlHeadersToRaw(xml, "\n"));
        }

        [Theory]
        [InlineData("Bearer {token}", "{token}", "Bearer abc")]
        [InlineData("Bearer old", "{token}", "abc")]
        [InlineData("Bearer {token}", "", "abc")]
        public void AddOrUpdateHeader_ReplacesOnlyThePlaceholderWhenPresent(string current, string placeholder, string expected)
        {
            var info = new HttpRequestInfo();
            info.AddHeader("Authorization", current);
            info.AddOrUpdateHeader("Authorization", "abc", placeholder);
            Assert.Equal(expected, info.GetHeaderValue("Authorization"));
        }

        [Fact]
        public void RequestContentType_IsNullWhenHeadersLackIt()
        {
            var info = new HttpRequestInfo();
            Assert.Null(info.RequestContentType);
            info.AddHeader("Content-Type", "application/json");
            Assert.Equal("application/json", info.RequestContentType);
        }

        class CapturedRequest : WebRequest
        {
            public readonly MemoryStream Sent = new MemoryStream();
            WebHeaderCollection _headers = new WebHeaderCollection();
            public override WebHeaderCollection Headers { get { return _headers; } set { _headers = value; } }
            public override Stream GetRequestStream() { return Sent; }
        }

        [Fact]
        public void GzipRequest_SendsCompressedAndKeepsTheBody()
        {
            var inner = new CapturedRequest();
            var request = new GzipWebRequest(inner);
            byte[] bytes = Encoding.UTF8.GetBytes("{\"a\":1}");
            using (Stream stm = request.GetRequestStream()) stm.Write(bytes, 0, bytes.Length);

            Assert.Equal("{\"a\":1}", request.GetBody());
            using (var unzip = new StreamReader(new System.IO.Compression.GZipStream(new MemoryStream(inner.Sent.ToArray()), System.IO.Compression.CompressionMode.Decompress)))
                Assert.Equal("{\"a\":1}", unzip.ReadToEnd());
        }

        [Fact]
        public void ResponseCookies_SplitBetweenCookiesNotInsideTheirDates()
        {
            var info = new HttpRequestInfo { ResponseHeaders = new WebHeaderCollection() };
            info.ResponseHeaders.Add("Set-Cookie", "a=1; expires=Wed, 21 Oct 2099 07:28:00 GMT; path=/, b=2; path=/");
            object cookie = null;
            WebUtil.ProcessResponseCookies(info, WebUtil.SerializeKeyValue("b", "v", true), null, (t, v) => cookie = v);
            Assert.Equal("2", ((Cookie)cookie).Value);
        }

        [Theory]
        [InlineData(RestApiPagingMode.ByUrlParameter, 1, 10, 0, new[] { 11, 21, 31 })]
        [InlineData(RestApiPagingMode.ByUrlParameterMulti, 1, 100, 0, new[] { 100, 200, 300 })]
        [InlineData(RestApiPagingMode.ByUrlParameter, 5, 0, 0, new[] { 6, 7, 8 })]
        public void IncrementPageCounter_StepsThePage(RestApiPagingMode mode, int start, int step, int max, int[] pages)
        {
            var paging = new PagingInfo { PagingMode = mode, IncrementBy = step, PagingByUrlMaxPages = max, PagingByUrlCurrentPage = start };
            foreach (int page in pages)
            {
                Assert.True(paging.IncrementPageCounter());
                Assert.Equal(page, paging.PagingByUrlCurrentPage);
            }
            Assert.Equal(start, paging.PagingByUrlOriginalStartPage);
        }

        [Fact]
        public void IncrementPageCounter_StopsAtMaxPages()
        {
            var paging = new PagingInfo { PagingByUrlMaxPages = 3, PagingByUrlCurrentPage = 1 };
            Assert.True(paging.IncrementPageCounter());
            Assert.True(paging.IncrementPageCounter());
            Assert.False(paging.IncrementPageCounter());
            Assert.Equal(3, paging.CurrentPageCounter);
        }

        [Theory]
        [InlineData(RestApiPagingMode.ByUrlPath, "https://h/items/{p}/x{p}", "https://h/items/7/x7")]
        [InlineData(RestApiPagingMode.ByUrlParameter, "https://h/items/{p}", "https://h/items/{p}")]
        public void ReplacePathPlaceholders_OnlyInUrlPathMode(RestApiPagingMode mode, string url, string expected)
        {
            var paging = new PagingInfo { PagingMode = mode, PagingByUrlAttributeName = "{p}", PagingByUrlCurrentPage = 7 };
            Assert.Equal(expected, paging.ReplacePathPlaceholders(url));
        }

        [Theory]
        [InlineData("{from},{to}", "from={from}&to={to}", 0, "from=100&to=150")]
        [InlineData("{from},{to}" + PagingInfo.PARAM_START_PAGE_MINUS, "from={from}&to={to}", 1, "from=101&to=150")]
        [InlineData("[p]", "page=[p]&size=50", 0, "page=100&size=50")]
        public void PostDataPaging_FillsPageTokensInBody(string attrName, string body, int pagesDone, string expected)
        {
            var info = new HttpRequestInfo { RequestMethod = "POST", RequestData = body };
            info.PagingInfo.PagingMode = RestApiPagingMode.ByPostData;
            info.PagingInfo.PagingByUrlAttributeName = attrName;
            info.PagingInfo.IncrementBy = 50;
            info.PagingInfo.PagingByUrlCurrentPage = 100 - 50 * pagesDone;
            for (int i = 0; i < pagesDone; i++) info.PagingInfo.IncrementPageCounter();
            Assert.Equal(expected, info.GetRequestDataWithoutPlaceholders());
        }

        [Fact]
        public void EncodePostData_EncodesValuesAfterPaging()
        {
            var info = new HttpRequestInfo { RequestMethod = "POST", RequestData = "q=a b&page=[p]", EncodePostData = true };
            info.PagingInfo.PagingMode = RestApiPagingMode.ByPostData;
            info.PagingInfo.PagingByUrlAttributeName = "[p]";
            info.PagingInfo.PagingByUrlCurrentPage = 2;
            Assert.Equal("q=a+b&page=2", info.GetRequestDataWithoutPlaceholders());
        }

        [Fact]
        public void PagePlaceholders_SplitPerTarget()
        {
            var paging = new PagingInfo { PagePlaceholders = "for_url=a|b#;#FOR_BODY=c" };
            Assert.Equal(new[] { "a", "b" }, paging.PagePlaceholdersForUrl);
            Assert.Equal(new[] { "c" }, paging.PagePlaceholdersForBody);
            Assert.Empty(paging.PagePlaceholdersForHeader);
        }

        [Fact]
        public void PagingEndRules_DetectRecordCountRule()
        {
            var rules = new List<PagingEndRule> { new PagingEndRule { Mode = UrlPagingEndDetectionStrategy.FileNotFound, StatusCode = 410 },
                new PagingEndRule { Mode = UrlPagingEndDetectionStrategy.DetectBasedOnRecordCount } };
            var paging = new PagingInfo { PagingEndRules = XmlHelper.SerializeObject(rules) };
            Assert.True(paging.HasDetectBasedOnRecordCountRule);
            Assert.Equal(410, paging.GetPagingEndRulesInfoList()[0].StatusCode);
        }

        [Fact]
        public void RetryStatusCodes_ParseCommaList()
        {
            var retry = new RetryInfo { StatusCodeListToHandle = "500, 503,,429,500" };
            Assert.Equal(new HashSet<int> { 500, 503, 429 }, retry.GetRetryForWebExceptionStatusCodeLookup());
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Serves one request on 127.0.0.1 with the given status; returns what the server saw.
        /// </summary>
        static Task<string> ServeOnce(HttpListener listener, int status, string reply)
        {
            return Task.Run(() =>
            {
                var ctx = listener.GetContext();
                string seen = ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + ctx.Request.Headers["X-Test"] + " "
                    + new StreamReader(ctx.Request.InputStream).ReadToEnd();
                ctx.Response.StatusCode = status;
                ctx.Response.Headers["X-Reply"] = "ok";
                byte[] b = Encoding.UTF8.GetBytes(reply);
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
                return seen;
            });
        }

        [Fact]
        public async Task Request_IsSentAsBuiltAndResponseKept()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/items/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                var server = ServeOnce(listener, 201, "{\"id\":1}");
                var info = new HttpRequestInfo { RequestMethod = "POST", RequestData = "page=[p]" };
                info.AddHeader("X-Test", "yes");
                info.PagingInfo.PagingMode = RestApiPagingMode.ByPostData;
                info.PagingInfo.PagingByUrlAttributeName = "[p]";
                info.PagingInfo.PagingByUrlCurrentPage = 3;

                string text = WebUtil.GetWebResponseTextStream(null, null, info, null, url + "?a=1").ReadToEnd();

                Assert.Equal("POST /items/?a=1 yes page=3", await server);
                Assert.Equal("{\"id\":1}", text);
                Assert.Equal(201, info.ResponseStatusCode);
                Assert.Equal("ok", info.ResponseHeaders["X-Reply"]);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task NotFound_IsIgnoredOnlyWhenAllowed(bool continueOn404)
        {
            string url = "http://127.0.0.1:" + FreePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                var server = ServeOnce(listener, 404, "missing");
                var info = new HttpRequestInfo { RequestMethod = "GET", ContinueOn404Error = continueOn404 };
                if (continueOn404)
                {
                    Assert.Equal("missing", WebUtil.GetWebResponseTextStream(null, null, info, null, url).ReadToEnd());
                    Assert.True(info.ErrorIgnored);
                }
                else
                {
                    Assert.Throws<WebException>(() => WebUtil.GetWebResponseTextStream(null, null, info, null, url));
                }
                Assert.True(info.UrlNotFoundFlag);
                await server;
            }
        }
    }
}
