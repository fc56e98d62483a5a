using System;
using System.Data;
using System.Linq;
using TelriTor.GoogleData.Common;
using TelriTor.GoogleData.GoogleAnalytics;
using TelriTor.Stubs.Servers;
using Xunit;

namespace TelriTor.Tests.GoogleData
{
    /// <summary>
    /// Reads Universal Analytics reports through the Google Analytics API stand-in on 127.0.0.1.
    /// </summary>
    public class GoogleAnalyticsTests : IDisposable
    {
        readonly GoogleAnalyticsServer _server = StartServer();

        // The stand-in started with view 101's sessions by date and country (client-1, refresh-1).
        internal static GoogleAnalyticsServer StartServer()
        {
            var server = new GoogleAnalyticsServer("client-1", "refresh-1");
            server.Start();
            server.Columns["ga:date"] = "DIMENSION";
            server.Columns["ga:country"] = "DIMENSION";
            server.Columns["ga:sessions"] = "METRIC";
            server.AddProfile("11", "UA-11-1", "101", "Main view")
                .AddRow("ga:date", "20240105", "ga:country", "Japan", "ga:sessions", "3")
                .AddRow("ga:date", "20240106", "ga:country", "Japan", "ga:sessions", "4")
                .AddRow("ga:date", "20240106", "ga:country", "Chile", "ga:sessions", "5")
                .AddRow("ga:date", "20240301", "ga:country", "Chile", "ga:sessions", "100");
            return server;
        }

        public void Dispose() => _server.Dispose();

        GoogleDataConnection Connect() => new GoogleDataConnection
        {
            PropertyType = GoogleAnalyticsPropertyType.UA_ALL,
            ServiceUrl = _server.ServiceUrl,
            UseCustomApp = true,
            ClientId = "client-1",
            ClientSecret = "secret-1",
            TokenUrl = _server.TokenUrl,
            RefreshToken = "refresh-1",
        };

        /// <summary>
        /// ProfileId names view 101, the only profile the server was given.
        /// </summary>
        static GoogleDataRequest Report(string metrics, int maxResults = 1000) => new GoogleDataRequest
        {
            ProfileId = "profiles=101",
            StartDate = "2024-01-01",
            EndDate = "2024-01-31",
            Dimensions = "ga:country",
            Metrics = metrics,
            MaxResults = maxResults,
        };

        [Theory]
        [InlineData(1000)]
        [InlineData(1)]
        public void GetDataReader_ReadsReportRows_AcrossPages(int pageSize)
        {
            DataRow[] rows = GoogleAnalyticsRestHelper.GetDataReader(Connect(), Report("ga:sessions", pageSize)).ToArray();

            // The last seeded row lies outside StartDate..EndDate and is dropped. Japan sums 3 + 4
            // = 7 and Chile has 5. With a page size of 1, the rows arrive across several pages but
            // must give the same result.
            Assert.Equal(new[] { "Chile:5", "Japan:7" }, rows.Select(r => r["country"] + ":" + r["sessions"]).ToArray());
        }

        [Fact]
        public void Ga4Body_IsJsonWithDefaultPageSizeAndOnlyPrefixedSortEntries()
        {
            // MaxResults 0 falls back to a pageSize of 10000.
            var request = Report("sessions", 0);
            // "country" has no prefix and is left out of orderBys; only "-met:sessions" yields an
            // entry, with field "sessions".
            request.Sort = "country,-met:sessions";

            var body = Newtonsoft.Json.Linq.JObject.Parse(request.GetBody());

            Assert.Equal(10000, (int)body["pageSize"]);
            Assert.Equal("sessions", (string)body["orderBys"].Single()["field"]);
        }

        [Fact]
        public void GetDataReader_UnknownMetric_Throws()
        {
            Assert.ThrowsAny<Exception>(() => GoogleAnalyticsRestHelper.GetDataReader(Connect(), Report("ga:nosuch")).ToArray());
        }
    }
}
