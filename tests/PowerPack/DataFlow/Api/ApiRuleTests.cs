using System;
using System.Linq;
using TelriTor.Common.Connectivity.Api;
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
                var source = flow.AddApi<ApiSource>("ConfigFile=" + flow.ConfigFile(ApiFlow.ItemsConfig), "TableName", "list_items",
                    "Parameters", "[{\"Name\":\"_filter\",\"Value\":\"$.items[?(@.id > 1)]\"}]");
                source.ReinitializeMetaData();

                Assert.Equal(new object[] { 2, 3 }, flow.Read(source).Select(r => r["id"]));
            }
        }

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
                flow.Server.Add("/v1/customers", new { id = 1, name = "old", email = "a@x" }, new { id = 2, name = "old", email = "b@x" });
                var source = flow.AddApi<ApiSource>("ConfigFile=" + flow.ConfigFile(ApiFlow.ItemsConfig), "TableName", "Items", "MaxRows", 2);
                var dest = flow.AddApi<StripeDestination>("Provider=Stripe;Password=sk", "TableName", "Customers", "Operation", operation);
                flow.ConnectMapped(source, dest);

                flow.Run(source, dest);

                Assert.Equal(left, string.Join("|", flow.Server.Records("/v1/customers").Select(r => r["id"] + " " + r["name"])));
            }
        }
    }
}
