using TelriTor.Ssrs;
using Xunit;

namespace TelriTor.Tests.Ssrs
{
    public class SsrsHelperTests
    {
        [Theory]
        [InlineData("http://127.0.0.1/ReportServer/Pages/ReportViewer.aspx?%2fSales%2fDaily&rs:Command=Render", true, "http://127.0.0.1/reportserver", "%2fSales%2fDaily")]
        [InlineData("http://127.0.0.1/sites/bi/_vti_bin/ReportServer?rv:x=1&forcerunning=/Sales/Daily&x=1", true, "http://127.0.0.1/_vti_bin/reportserver", "http://127.0.0.1/reportserver?/Sales/Daily")]
        [InlineData("http://127.0.0.1/sites/bi/_vti_bin/ReportServer?forcerunning=/Sales/Daily&x=1", true, "http://127.0.0.1/_vti_bin/reportserver", "http://127.0.0.1/reportserver?/Sales/Daily")]
        [InlineData("http://127.0.0.1/reports/home", false, "", "")]
        public void ReportLinkGivesServiceUrlAndReportPath(string url, bool ok, string serviceUrl, string reportPath)
        {
            string svc, path;

            Assert.Equal(ok, SsrsHelper.ParseReportUrl(url, out svc, out path));
            Assert.Equal(serviceUrl, svc);
            Assert.Equal(reportPath, path);
        }

        [Fact]
        public void ParameterTextRoundTripsThroughItsTable()
        {
            var dt = SsrsHelper.GetParameterDataTableFromCSV("Year;False;2010|Region;True;East,West|broken", ';', '|');

            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("East,West", dt.Rows[1][SsrsHelper.COL_ParaValue]);
            Assert.Equal("Year;False;2010|Region;True;East,West", SsrsHelper.GetParametersAsCSV(dt, ';', '|'));
        }
    }
}
