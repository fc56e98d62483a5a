using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Adapter.ApiSource;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Api
{
    /// <summary>
    /// Each provider's source and destination through its own connector file (the connection's
    /// Provider is the component's DefaultProvider), against the REST stand-in.
    /// </summary>
    public class ApiProviderTests
    {
        /// <summary>
        /// Each row gives a source type, a destination type, a table in their connector, and the
        /// server path that connector reads and writes.
        /// </summary>
        [Theory]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSource), typeof(TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestination), "Orders", "/orders/v0/orders")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSource), typeof(TelriTor.PowerPack.Adapter.AzureDevOpsDestination.AzureDevOpsDestination), "WorkItems", "/_apis/wit/workitems")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSource), typeof(TelriTor.PowerPack.Adapter.CosmosDBDestination.CosmosDBDestination), "Documents", "/dbs/main/colls/items/docs")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.DropBoxSource.DropBoxSource), typeof(TelriTor.PowerPack.Adapter.DropBoxDestination.DropBoxDestination), "Files", "/2/files")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSource), typeof(TelriTor.PowerPack.Adapter.ElasticSearchDestination.ElasticSearchDestination), "Documents", "/items/_doc")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.GoogleAdsSource.GoogleAdsSource), typeof(TelriTor.PowerPack.Adapter.GoogleAdsDestination.GoogleAdsDestination), "Campaigns", "/v17/customers/campaigns")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.GoogleBigQuerySource.GoogleBigQuerySource), typeof(TelriTor.PowerPack.Adapter.GoogleBigQueryDestination.GoogleBigQueryDestination), "Datasets", "/bigquery/v2/projects/main/datasets")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.GoogleDriveSource.GoogleDriveSource), typeof(TelriTor.PowerPack.Adapter.GoogleDriveDestination.GoogleDriveDestination), "Files", "/drive/v3/files")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.GoogleSheetsSource.GoogleSheetsSource), typeof(TelriTor.PowerPack.Adapter.GoogleSheetsDestination.GoogleSheetsDestination), "Rows", "/v4/spreadsheets/main/rows")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.HubSpotSource.HubSpotSource), typeof(TelriTor.PowerPack.Adapter.HubSpotDestination.HubSpotDestination), "Contacts", "/crm/v3/objects/contacts")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.JiraSource.JiraSource), typeof(TelriTor.PowerPack.Adapter.JiraDestination.JiraDestination), "Issues", "/rest/api/3/issue")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.OneDriveSource.OneDriveSource), typeof(TelriTor.PowerPack.Adapter.OneDriveDestination.OneDriveDestination), "Files", "/v1.0/me/drive/items")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.OutlookMailSource.OutlookMailSource), typeof(TelriTor.PowerPack.Adapter.OutlookMailDestination.OutlookMailDestination), "Messages", "/v1.0/me/messages")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.PowerBISource.PowerBISource), typeof(TelriTor.PowerPack.Adapter.PowerBIDestination.PowerBIDestination), "Datasets", "/v1.0/myorg/datasets")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.ServiceNowSource.ServiceNowSource), typeof(TelriTor.PowerPack.Adapter.ServiceNowDestination.ServiceNowDestination), "Incidents", "/api/now/table/incident")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.SharePointSource.SharePointSource), typeof(TelriTor.PowerPack.Adapter.SharePointDestination.SharePointDestination), "ListItems", "/v1.0/sites/root/lists/main/items")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.ShopifySource.ShopifySource), typeof(TelriTor.PowerPack.Adapter.ShopifyDestination.ShopifyDestination), "Products", "/admin/api/2024-01/products")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.SmartsheetSource.SmartsheetSource), typeof(TelriTor.PowerPack.Adapter.SmartsheetDestination.SmartsheetDestination), "Sheets", "/2.0/sheets")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.StripeSource.StripeSource), typeof(TelriTor.PowerPack.Adapter.StripeDestination.StripeDestination), "Customers", "/v1/customers")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.YoutubeSource.YoutubeSource), typeof(TelriTor.PowerPack.Adapter.YoutubeDestination.YoutubeDestination), "Playlists", "/youtube/v3/playlists")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.ZendeskSource.ZendeskSource), typeof(TelriTor.PowerPack.Adapter.ZendeskDestination.ZendeskDestination), "Tickets", "/api/v2/tickets")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.ZohoCrmSource.ZohoCrmSource), typeof(TelriTor.PowerPack.Adapter.ZohoCrmDestination.ZohoCrmDestination), "Leads", "/crm/v2/Leads")]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.ZoomSource.ZoomSource), typeof(TelriTor.PowerPack.Adapter.ZoomDestination.ZoomDestination), "Meetings", "/v2/users/me/meetings")]
        public void ProviderSourceAndDestination_ReadAndInsertTheConnectorsTable(Type sourceType, Type destinationType, string table, string path)
        {
            using (var flow = new ApiFlow())
            {
                // The connection names the provider and no ConfigFile, so the connector is chosen
                // through the source's DefaultProvider.
                string conn = "Provider=" + ((RestComponentBase)Activator.CreateInstance(sourceType)).DefaultProvider + ";UserName=ann;Password=pw";
                var source = flow.AddApi(sourceType, conn, "TableName", table);
                // Builds the output columns from the provider's connector. The fields used below
                // depend on this step.
                source.ReinitializeMetaData();
                // id is left out of the compared fields because the seeded records set it
                // separately.
                var fields = source.ComponentMetaData.OutputCollection[0].OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name).Where(n => n != "id").ToList();
                // Every value is its field name plus the row number. For a field "name", the rows
                // hold "name1", "name2" and "name3".
                var seeded = Enumerable.Range(1, 3).Select(i => fields.ToDictionary(f => f, f => f + i)).ToList();
                // The seeded records get ids r0, r1 and r2. The server holds exactly these three
                // before the run.
                flow.Server.Add(path, seeded.Select((r, i) => new Newtonsoft.Json.Linq.JObject(r.Select(p => new Newtonsoft.Json.Linq.JProperty(p.Key, p.Value))) { ["id"] = "r" + i }).ToArray());
                // The destination resolves its connector through its own DefaultProvider, which
                // can differ from the source's.
                var dest = flow.AddApi(destinationType, "Provider=" + ((RestComponentBase)Activator.CreateInstance(destinationType)).DefaultProvider + ";UserName=ann;Password=pw", "TableName", table);
                flow.ConnectMapped(source, dest);

                flow.Run(source, dest);

                // Skipping the three seeded records leaves only what the destination inserted, in
                // arrival order.
                var inserted = flow.Server.Records(path).Skip(3).ToList();
                // Rows are compared as their field values joined with "|" in the order of fields.
                // id is not compared.
                Assert.Equal(seeded.Select(r => string.Join("|", r.Values)), inserted.Select(r => string.Join("|", fields.Select(f => (string)r[f]))));
            }
        }
    }
}
