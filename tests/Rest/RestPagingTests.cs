using TelriTor.Common.Web;
using TelriTor.Json;
using Xunit;

namespace TelriTor.Tests.Rest
{
    public class RestPagingTests
    {
        static JsonFilterInfo Paged(RestApiPagingMode mode, string url, string attr, int startPage = 1, int incrementBy = 1)
        {
            var fi = new JsonFilterInfo("$.items[*]") { OriginalUrl = url, PagingMode = mode, PagingByUrlAttributeName = attr, PagingIncrementBy = incrementBy };
            fi.PagingByUrlCurrentPage = startPage;
            return fi;
        }

        [Theory]
        [InlineData(RestApiPagingMode.ByPageParameter, "http://127.0.0.1/api/items?page=1&size=10", "page", "http://127.0.0.1/api/items?page=2&size=10")]
        [InlineData(RestApiPagingMode.ByPageParameter, "http://127.0.0.1/api/items?size=10", "page", "http://127.0.0.1/api/items?size=10&page=2")]
        public void NextPageUrlCarriesTheNextPageNumber(RestApiPagingMode mode, string url, string attr, string expected)
        {
            var fi = Paged(mode, url, attr);

            Assert.Equal(expected, fi.GetFullNextUrlWithWait(url));
        }

        [Fact]
        public void DoubleRecordParameterMovesBothBoundsByTheIncrement()
        {
            var fi = Paged(RestApiPagingMode.ByDoubleRecordParameter, "http://127.0.0.1/api/rows?from=1&to=50", "from,to", 0, 50);

            Assert.Equal("http://127.0.0.1/api/rows?from=51&to=100", fi.GetFullNextUrlWithWait(fi.OriginalUrl));
        }

        [Fact]
        public void DoubleRecordParameterMissingFromTheUrlStartsAtTheCurrentPage()
        {
            var fi = Paged(RestApiPagingMode.ByDoubleRecordParameter, "http://127.0.0.1/api/rows", "from,to", 0, 50);

            Assert.Equal("http://127.0.0.1/api/rows?from=50&to=100", fi.GetFullNextUrlWithWait(fi.OriginalUrl));
        }

        [Fact]
        public void DontEscapeMarkerStaysOnTheNextUrl()
        {
            var url = "http://127.0.0.1/api/items?page=1--dont-escape--";
            var fi = Paged(RestApiPagingMode.ByPageParameter, url, "page");

            Assert.EndsWith("--dont-escape--", fi.GetFullNextUrlWithWait(url));
        }
    }
}
