using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.IO;
using TelriTor.Common.Web;
using Xunit;
using Record = TelriTor.Common.Data.Record;

namespace TelriTor.Tests.Common
{
    public class ConnectivityTests
    {
        class SockConnection : HttpConnection, ISockProxySupport
        {
            public bool HasEnableProxyOption => true;
        }

        class EndpointConnection : HttpConnectionBase
        {
            public EndpointConnection() : base(null, null) { }
            public string Resolve(string url) => AddEndpointIfNeeded(url, null);
        }

        static HttpConnection NewConnection()
        {
            var c = new HttpConnection { Url = "https://api.local/v1", CredentialType = CredentialType.Basic, UserName = "ann", Password = "s3cr3t", Timeout = 1234 };
            c.RetryMode = RetryMode.RetryWhenStatusCodeMatch;
            c.RetryCountMax = 4;
            c.RetryStatusCodeList = "429|503";
            return c;
        }

        [Fact]
        public void ConnectionStringFull_RoundTrips()
        {
            var copy = new HttpConnection { ConnectionString = NewConnection().ConnectionStringFull };

            Assert.Equal("https://api.local/v1", copy.Url);
            Assert.Equal(CredentialType.Basic, copy.CredentialType);
            Assert.Equal("ann", copy.UserName);
            Assert.Equal("s3cr3t", copy.Password);
            Assert.Equal(1234, copy.Timeout);
            Assert.Equal(RetryMode.RetryWhenStatusCodeMatch, copy.RetryMode);
            Assert.Equal(4, copy.RetryCountMax);
            Assert.Equal("429|503", copy.RetryStatusCodeList);
        }

        [Fact]
        public void ConnectionString_HidesPassword()
        {
            var c = NewConnection();
            Assert.DoesNotContain("s3cr3t", c.ConnectionString);
            Assert.Contains("s3cr3t", c.ConnectionStringFull);
        }

        [Fact]
        public void SockProxy_RoundTripsAndHidesPassword()
        {
            var c = new SockConnection();
            c.Proxy.EnableProxy = true;
            c.Proxy.ProxyType = SocketProxyType.Socks5;
            c.Proxy.ProxyHost = "proxy.local";
            c.Proxy.ProxyPort = 1080;
            c.Proxy.ProxyUser = "pu";
            c.Proxy.ProxyPassword = "pp-secret";

            var copy = new SockConnection { ConnectionString = c.ConnectionStringFull };

            Assert.True(copy.Proxy.EnableProxy);
            Assert.Equal(SocketProxyType.Socks5, copy.Proxy.ProxyType);
            Assert.Equal("proxy.local", copy.Proxy.ProxyHost);
            Assert.Equal(1080, copy.Proxy.ProxyPort);
            Assert.Equal("pu", copy.Proxy.ProxyUser);
            Assert.Equal("pp-secret", copy.Proxy.ProxyPassword);
            Assert.DoesNotContain("pp-secret", c.ConnectionString);
        }

        [Theory]
        [InlineData("POST", "u=[$userid$]&p=[$password$]", "u=ann&p=s3cr3t")]
        [InlineData("GET", "u=[$userid$]&p=[$password$]", "u=[$userid$]&p=[$password$]")]
        public void ModifyRequestBody_PlaceholderAuthFillsCredentials(string method, string body, string expected)
        {
            var c = NewConnection();
            c.CredentialType = CredentialType.PlaceholderAuth;

            string result = c.ModifyRequestBody(c.Url, body, new HttpRequestInfo { RequestMethod = method });

            Assert.Equal(expected, result);
        }

        [Theory]
        [InlineData("http://other.local/x", "http://other.local/x")]
        [InlineData("HTTPS://other.local/x", "HTTPS://other.local/x")]
        [InlineData("?page=2", "?page=2")]
        [InlineData("customers", "https://api.local/v2/customers")]
        public void AddEndpointIfNeeded_PrefixesRelativeUrlsOnly(string url, string expected)
        {
            var c = new EndpointConnection { ApiEndpoint = "https://api.local/v2/" };
            Assert.Equal(expected, c.Resolve(url));
        }

        [Theory]
        [InlineData("{_UrlPart:left,3}", "abc.com")]
        [InlineData("{_UrlPart:right,2}", "v1")]
        [InlineData("{_UrlPart:left,4,-1}", "api/v1")]
        [InlineData("{_UrlPart:right,1,-4}", "api/v1/customers")]
        public void ReplaceUrlPart_PicksSegments(string placeholder, string expected)
        {
            Assert.Equal("x=" + expected, HttpConnection.ReplaceUrlPart("x=" + placeholder, "http://abc.com/api/v1/customers?z=123&a=true"));
        }

        [Fact]
        public void DigestRequest_CreatedAnswerIsReturnedWithoutPostingAgain()
        {
            int posts = 0;
            using (var server = new LocalHttpServer(r => Tuple.Create(++posts == 1 ? 201 : 500, "")))
            {
                var req = new DigestHttpWebRequest("ann", "pw") { Method = "POST", PostData = new byte[] { 1 } };
                Assert.Equal(HttpStatusCode.Created, req.GetResponse(new Uri(server.Url)).StatusCode);
                Assert.Equal(1, posts);
            }
        }

        [Fact]
        public void DigestAuthFixer_EachInstanceKeepsItsOwnHost()
        {
            using (var one = new LocalHttpServer(r => Tuple.Create(200, "one")))
            using (var two = new LocalHttpServer(r => Tuple.Create(200, "two")))
            {
                var first = new DigestAuthFixer(one.Url, "ann", "pw");
                new DigestAuthFixer(two.Url, "bob", "pw2");
                Assert.Equal("one", first.GrabResponse("x"));
            }
        }

        [Fact]
        public void DigestAuthFixer_EchoesTheChallengesOpaque()
        {
            using (var server = new LocalHttpServer(r => (r.Headers["Authorization"] ?? "").Contains("opaque=\"op1\"") ? Tuple.Create(200, "ok") : Tuple.Create(401, ""),
                "Digest realm=\"r\", nonce=\"n1\", qop=\"auth\", opaque=\"op1\""))
                Assert.Equal("ok", new DigestAuthFixer(server.Url, "ann", "pw").GrabResponse("x"));
        }

        [Fact]
        public void SaveRecordsWithPartition_SendsBatchesOfBatchSize()
        {
            var records = Enumerable.Range(1, 5).Select(i => new Record(null, new List<object> { i })).ToList();
            var request = new RecordsDataRequest { RecordsStreamFunc = () => records };
            var batches = new List<int>();

            new HttpConnection().SaveRecordsWithPartition(request, r => { batches.Add(r.RecordsStreamFunc().Count()); return new ISaveResult[0]; }, 2).ToList();

            Assert.Equal(new[] { 2, 2, 1 }, batches);
        }

        [Fact]
        public void ApiParameterValidationRules_AreSeparateFlags()
        {
            Assert.False((ApiParameterValidationRule.DateTime | ApiParameterValidationRule.Number).HasFlag(ApiParameterValidationRule.Regex));
            Assert.False(ApiParameterValidationRule.Regex.HasFlag(ApiParameterValidationRule.Number));
        }
    }
}
