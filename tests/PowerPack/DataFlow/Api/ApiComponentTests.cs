using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.PowerPack.Adapter.WebApiDestination;
using TelriTor.PowerPack.ConnectionManager.HttpConnectionManager;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Api
{
    /// <summary>
    /// The generic API source and destination and the Web API destination against the REST
    /// stand-in.
    /// </summary>
    public class ApiComponentTests
    {
        /// <summary>
        /// Three items with a page size of 2. Items follows the $.next link and needs 2 requests.
        /// ItemPages counts pages with a page parameter and takes a third request before it stops.
        /// </summary>
        [Theory]
        [InlineData("Items", 2)]
        [InlineData("ItemPages", 3)]
        public void ApiSource_ReadsEveryPageOfATableIntoTheConnectorsColumns(string table, int requests)
        {
            using (var flow = new ApiFlow())
            {
                // The second item has no owner, so its owner.login reads as empty ("2 ink ").
                flow.Server.Add("/api/items", new { id = 1, name = "pen", owner = new { login = "ann" } }, new { id = 2, name = "ink" }, new { id = 3, name = "pad", owner = new { login = "bo" } });
                var source = flow.AddApi<ApiSource>("ConfigFile=" + flow.ConfigFile(ApiFlow.ItemsConfig) + ";UserName=ann;Password=pw", "TableName", table);
                source.ReinitializeMetaData();

                var rows = flow.Read(source);

                // The column names, types and lengths come from the connector's OutputColumns for
                // the endpoint.
                Assert.Equal(new[] { "id DT_I4", "name DT_WSTR 50", "owner.login DT_WSTR 50" },
                    source.ComponentMetaData.OutputCollection[0].OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name + " " + c.DataType + (c.Length > 0 ? " " + c.Length : "")));
                Assert.Equal(new[] { "1 pen ann", "2 ink ", "3 pad bo" }, rows.Select(r => r["id"] + " " + r["name"] + " " + r["owner.login"]));
                Assert.Equal(requests, flow.Server.Requests.Count);
            }
        }

        [Fact]
        public void ApiDestination_SendsEachRowToTheTablesInsertEndPoint()
        {
            using (var flow = new ApiFlow())
            {
                flow.Server.Add("/api/items", new { id = 1, name = "pen", owner = new { login = "ann" } }, new { id = 2, name = "ink" });
                string conn = "ConfigFile=" + flow.ConfigFile(ApiFlow.ItemsConfig) + ";UserName=ann;Password=pw";
                var source = flow.AddApi<ApiSource>(conn, "TableName", "Items");
                // The "list" parameter replaces the endpoint's default of items in api/[$list$],
                // so inserts land in /api/archive and not in the source's own path.
                var dest = flow.AddApi<ApiDestination>(conn, "TableName", "Items", "Parameters", "[{\"Name\":\"list\",\"Value\":\"archive\"}]");
                flow.ConnectMapped(source, dest);
                Assert.Equal(DTSValidationStatus.VS_ISVALID, dest.Validate());

                flow.Run(source, dest);

                // Keys are the flat dotted column names. A row without an owner sends owner.login
                // as null.
                Assert.Equal(new[] { "{\"id\":1,\"name\":\"pen\",\"owner.login\":\"ann\"}", "{\"id\":2,\"name\":\"ink\",\"owner.login\":null}" },
                    flow.Server.Records("/api/archive").Select(r => r.ToString(Newtonsoft.Json.Formatting.None)));
            }
        }
    
        [Fact]
        public void WebApiDestination_SendsARequestPerRowWithTheColumnsInUrlAndBody()
        {
            using (var flow = new ApiFlow())
            {
                flow.Server.Add("/api/items", new { id = 1, name = "pen" }, new { id = 2, name = "ink" });
                var source = flow.AddApi<ApiSource>("ConfigFile=" + flow.ConfigFile(ApiFlow.ItemsConfig), "TableName", "Items");
                // <%id%> and <%name%> are replaced from each row's columns, in both the URL and
                // the body.
                var dest = flow.Add<WebApiDestination>("Web API", "HttpRequestUrl", flow.Server.HttpBaseUrl + "/api/items/<%id%>/notes",
                    "HttpRequestData", "{\"text\":\"note on <%name%>\"}", "HttpRequestContentType", TelriTor.Common.Web.HttpRequestContentType.ApplicationJson);
                // The password is set on the inner HTTP manager, while the user name and
                // credential type come from the connection string.
                dest.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = new ConnectionManager("ZS-HTTP")
                    { Name = "Http", InnerObject = new HttpConnectionManager { Password = "pw" }, ConnectionString = "Url=" + flow.Server.HttpBaseUrl + ";CredentialType=Basic;UserName=ann" };
                flow.Connect(source, dest);
                Assert.Equal(DTSValidationStatus.VS_ISVALID, dest.Validate());

                flow.Run(source, dest);

                // Each logged request is the method and path, then the Authorization value,
                // separated by "|".
                Assert.Contains(flow.Server.Requests, r => r.StartsWith("POST /api/items/1/notes|Basic YW5uOnB3|"));
                Assert.Equal(new[] { "note on pen" }, flow.Server.Records("/api/items/1/notes").Select(r => (string)r["text"]));
                Assert.Equal(new[] { "note on ink" }, flow.Server.Records("/api/items/2/notes").Select(r => (string)r["text"]));
            }
        }
    }
}
