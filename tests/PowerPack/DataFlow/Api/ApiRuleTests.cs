using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Adapter.WebApiDestination;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.ApiConnectionManager;
using TelriTor.PowerPack.ConnectionManager.OAuthConnectionManager;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.PowerPack.Adapter.StripeDestination;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Api
{
    /// <summary>
    /// The rules the API components rest on: JSON path filters, error handling and retries, the
    /// destinations' write operations.
    /// </summary>
    public class ApiRuleTests
    {
        /// <summary>
        /// Three items against a page size of 2 in the connector, so a full read crosses pages.
        /// </summary>
        static ApiFlow WithItems()
        {
            var flow = new ApiFlow();
            flow.Server.Add("/api/items", new { id = 1, name = "pen" }, new { id = 2, name = "ink" }, new { id = 3, name = "pad" });
            return flow;
        }

        [Fact]
        public void ApiSource_FilterParameterReadsTheRowsOfItsJsonPath()
        {
            using (var flow = WithItems())
            {
                // The _filter parameter replaces the endpoint's Filter of $.items[*] with one that
                // keeps only ids above 1.
                var source = flow.AddApi<ApiSource>("ConfigFile=" + flow.ConfigFile(ApiFlow.ItemsConfig), "TableName", "list_items",
                    "Parameters", "[{\"Name\":\"_filter\",\"Value\":\"$.items[?(@.id > 1)]\"}]");
                source.ReinitializeMetaData();

                Assert.Equal(new object[] { 2, 3 }, flow.Read(source).Select(r => r["id"]));
            }
        }

        /// <summary>
        /// A 503 retried once still yields all 3 rows. A 404 with ContinueOn404Error yields 0 rows.
        /// A 503 with no retry must throw, which the row count -1 stands for.
        /// </summary>
        [Theory]
        [InlineData(503, ";RetryMode=RetryAny;RetryCountMax=1;RetryWaitTimeMs=1", false, 3)]
        [InlineData(404, "", true, 0)]
        [InlineData(503, "", false, -1)]
        public void ApiSource_FailedRequest_IsRetriedOrIgnoredAsSetElseFails(int status, string retry, bool continueOn404, int rows)
        {
            using (var flow = WithItems())
            {
                var source = flow.AddApi<ApiSource>("ConfigFile=" + flow.ConfigFile(ApiFlow.ItemsConfig) + retry, "TableName", "Items", "ContinueOn404Error", continueOn404);
                source.ReinitializeMetaData();
                // Only the next single request fails. Later requests, including retries, succeed.
                flow.Server.FailNext(1, status);

                if (rows < 0)
                    Assert.ThrowsAny<Exception>(() => flow.Read(source));
                else
                    Assert.Equal(rows, flow.Read(source).Count);
            }
        }

        [Theory]
        [InlineData(ApiDataWriteMode.Update, "1 pen|2 ink")]
        [InlineData(ApiDataWriteMode.Delete, "")]
        public void ProviderDestination_UpdatesOrDeletesByIdThroughItsConnector(ApiDataWriteMode operation, string left)
        {
            using (var flow = WithItems())
            {
                // Ids 1 and 2 match the first two items, so each row from the source finds its
                // customer by id.
                flow.Server.Add("/v1/customers", new { id = 1, name = "old", email = "a@x" }, new { id = 2, name = "old", email = "b@x" });
                // MaxRows 2 sends only pen (1) and ink (2) to the destination.
                var source = flow.AddApi<ApiSource>("ConfigFile=" + flow.ConfigFile(ApiFlow.ItemsConfig), "TableName", "Items", "MaxRows", 2);
                var dest = flow.AddApi<StripeDestination>("Provider=Stripe;Password=sk", "TableName", "Customers", "Operation", operation);
                flow.ConnectMapped(source, dest);

                flow.Run(source, dest);

                // Update takes each name from the source row with the same id. Delete leaves no
                // records, so the joined string is empty.
                Assert.Equal(left, string.Join("|", flow.Server.Records("/v1/customers").Select(r => r["id"] + " " + r["name"])));
            }
        }
    
        [Fact]
        public void WebApiDestination_OAuthConnection_RefreshesItsTokenAndSendsItAsBearer()
        {
            using (var flow = WithItems())
            {
                // Every request must carry a token the server knows. The source therefore uses the
                // token auth with a registered token.
                flow.Server.RequireBearer = true;
                var source = flow.AddApi<ApiSource>("ConfigFile=" + flow.ConfigFile(ApiFlow.ItemsConfig) + ";AuthName=token;AccessToken=" + flow.Server.RegisterToken(), "TableName", "Items");
                var dest = flow.Add<WebApiDestination>("Web API", "HttpRequestUrl", flow.Server.HttpBaseUrl + "/api/archive",
                    "HttpRequestData", "{\"name\":\"<%name%>\"}", "HttpRequestContentType", HttpRequestContentType.ApplicationJson);
                dest.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = new ConnectionManager("ZS-OAUTH") { Name = "OAuth", InnerObject = new OAuthConnectionManager(),
                    ConnectionString = "TokenUrl=" + flow.Server.TokenUrl + ";AuthUrl=" + flow.Server.HttpBaseUrl + "/oauth/authorize;ClientId=client;ClientSecret=secret;RefreshToken=refresh;UseCustomApp=True" };
                flow.Connect(source, dest);

                flow.Run(source, dest);

                Assert.Equal(new[] { "pen", "ink", "pad" }, flow.Server.Records("/api/archive").Select(r => (string)r["name"]));
                // Exactly one refresh is allowed: the token is reused for all three rows.
                Assert.Single(flow.Server.Requests, r => r.StartsWith("POST /oauth/token|") && r.Contains("grant_type=refresh_token"));
            }
        }
    
        /// <summary>
        /// Each row gives the manager type, its connection string, and a secret property with its
        /// value.
        /// </summary>
        [Theory]
        [InlineData(typeof(ApiConnectionManager), "Provider=Jira;ServiceUrl=http://127.0.0.1:1;UserName=ann", "Password", "pw")]
        [InlineData(typeof(OAuthConnectionManager), "TokenUrl=http://127.0.0.1:1/oauth/token;ClientId=client;GrantType=Password;UserName=ann", "Password", "pw")]
        public void ConnectionManager_SavesItsSettingsAndSecretsAndLoadsThemBack(Type type, string connectionString, string secret, string value)
        {
            var cm = (DtsBaseConnection)Activator.CreateInstance(type);
            cm.ConnectionString = connectionString;
            // The secret is set through its property, not through the connection string.
            type.GetProperty(secret).SetValue(cm, value);
            var doc = new System.Xml.XmlDocument();
            ((IDTSComponentPersist)cm).SaveToXML(doc, null);

            var loaded = (DtsBaseConnection)Activator.CreateInstance(type);
            ((IDTSComponentPersist)loaded).LoadFromXML(doc.DocumentElement, null);

            // The connection string must round-trip unchanged. The secret must come back in
            // ConnectionStringFull, matched ignoring case.
            Assert.Equal(cm.ConnectionString, loaded.ConnectionString);
            Assert.Contains(secret + "=" + value, loaded.ConnectionPropBag.ConnectionStringFull, StringComparison.OrdinalIgnoreCase);
        }
    }
}
