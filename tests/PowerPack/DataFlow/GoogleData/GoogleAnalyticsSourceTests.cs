using System;
using System.Linq;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.GoogleData.Common;
using TelriTor.GoogleData.GoogleAnalytics;
using TelriTor.PowerPack.Adapter.GoogleAnalyticsSource;
using TelriTor.PowerPack.ConnectionManager.GoogleDataConnectionManager;
using TelriTor.PowerPack.GoogleData;
using TelriTor.Stubs.Servers;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.GoogleData
{
    /// <summary>
    /// The Google Analytics Source in a data flow behind its licence check, through the Google
    /// Data connection manager, against the Google Analytics API stand-in on 127.0.0.1 (its token
    /// endpoint signs the connection in with the refresh token).
    /// </summary>
    public class GoogleAnalyticsSourceTests : IDisposable
    {
        readonly GoogleAnalyticsServer _server = TelriTor.Tests.GoogleData.GoogleAnalyticsTests.StartServer();
        readonly FlowHarness _flow = new FlowHarness();

        public void Dispose() => _server.Dispose();

        GoogleAnalyticsSource Add(params object[] props)
        {
            var settings = new GoogleDataConnection { PropertyType = GoogleAnalyticsPropertyType.UA_ALL, ServiceUrl = _server.ServiceUrl, UseCustomApp = true,
                ClientId = "client-1", ClientSecret = "secret-1", TokenUrl = _server.TokenUrl, RefreshToken = "refresh-1" };
            return _flow.AddConnected<GoogleAnalyticsSource>(new GoogleDataConnectionManager { ConnectionString = settings.ConnectionStringFull }, new object[] { "ProfileId", "profiles=101",
                "DateRangeType", DateRangeType.None, "ReportStartDate", "2024-01-01", "ReportEndDate", "2024-01-31", "Dimensions", "ga:country", "Metrics", "ga:sessions" }.Concat(props).ToArray());
        }

        [Theory]
        [InlineData(1000, 0, "Chile:5,Japan:7")]
        [InlineData(1, 0, "Chile:5,Japan:7")]
        [InlineData(1, 1, "Chile:5")]
        public void Source_ReadsTheReportsDimensionsAndMetricsIntoRows_PageByPageUpToMaxRows(int maxResults, int maxRows, string expected)
        {
            var source = Add("MaxResults", maxResults, "MaxRows", maxRows);

            var rows = _flow.ReadBehindCheck(source, typeof(GoogleDataComponentBase));

            Assert.Equal(expected, string.Join(",", rows.Select(r => r["country"] + ":" + r["sessions"])));
            Assert.Equal(DataType.DT_I8, source.ComponentMetaData.OutputCollection[0].OutputColumnCollection["sessions"].DataType);
        }

        [Fact]
        public void Source_BareProfileId_ReadsTheAccountsProfilesFromTheProfileList()
        {
            var source = Add("ProfileId", "11");

            var rows = _flow.ReadBehindCheck(source, typeof(GoogleDataComponentBase));

            Assert.Equal("Chile:5,Japan:7", string.Join(",", rows.Select(r => r["country"] + ":" + r["sessions"])));
        }

        [Theory]
        [InlineData(GoogleServiceType.None, "refresh-1", "Select Service type first")]
        [InlineData(GoogleServiceType.GoogleAnalytics, "", "Please click on Authorize to get Refresh Token.")]
        [InlineData(GoogleServiceType.GoogleAnalytics, "refresh-1", null)]
        public void ConnectionManagerValidate_NeedsTheServiceAndARefreshToken(GoogleServiceType service, string refreshToken, string error)
        {
            var cm = new GoogleDataConnectionManager { ConnectionString = new GoogleDataConnection { ServiceType = service, RefreshToken = refreshToken }.ConnectionStringFull };
            var events = new TelriTor.Tests.PowerPack.Sql.Events();

            var result = cm.Validate(events);

            Assert.Equal(error == null ? DTSExecResult.Success : DTSExecResult.Failure, result);
            Assert.Equal(error == null ? new string[0] : new[] { error }, events.Errors.ToArray());
        }

        [Fact]
        public void ConnectionManager_SavesTheOAuthSecretsApartFromConnectionString()
        {
            var doc = new XmlDocument();
            new GoogleDataConnectionManager { ConnectionString = new GoogleDataConnection { ServiceUrl = _server.ServiceUrl, ClientSecret = "secret-1", RefreshToken = "refresh-1" }.ConnectionStringFull, DeveloperToken = "dev-1" }.SaveToXML(doc, null);

            Assert.DoesNotContain("secret-1", doc.DocumentElement.GetAttribute("ConnectionString"));
            Assert.DoesNotContain("refresh-1", doc.DocumentElement.GetAttribute("ConnectionString"));
            var loaded = new GoogleDataConnectionManager();
            loaded.LoadFromXML(doc.DocumentElement, null);
            var bag = (GoogleDataConnection)loaded.ConnectionPropBag;
            Assert.Equal(new[] { "secret-1", "refresh-1", "dev-1", _server.ServiceUrl }, new[] { bag.ClientSecret, bag.RefreshToken, bag.DeveloperToken, bag.ServiceUrl });
        }
    }
}
