/*
 * Holds the settings for one Google Analytics query and turns them into either a request URL
 * (GetUrl) or a JSON request body (GetBody). GetUrl picks one of three routes by QueryMode: a
 * caller-given URL, a canned v3 report template, or a v3 query string built from the individual
 * fields. For GA4 custom queries it keeps the path with the profile id filled in. GetBody either
 * patches startIndex into a caller-supplied body or assembles date, dimension, metric, filter,
 * sort and paging sections, with Filters parsed by GaFilter into separate dimension and metric
 * filter objects. StartIndex is the paging state shared by both outputs, and Reset clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.GoogleData.GoogleAnalytics;
using TelriTor.Json;
using TelriTor.Common.Text;
using System.Data;

namespace TelriTor.GoogleData.Common
{
    public class GoogleDataRequest
    {
        /// <summary>
        /// Read only when QueryMode is FromTemplate; GenUrlFromTemplate throws
        /// ArgumentOutOfRangeException for a value it has no case for.
        /// </summary>
        public GoogleDataQueryTemplate Template;

        /// <summary>
        /// Chooses the route in GetUrl; DirectUrl also makes GetBody return QueryBody instead of
        /// building a body.
        /// </summary>
        public GoogleDataQueryMode QueryMode;
        public DataTable CurrentTable;

        /// <summary>
        /// Any value other than None overrides the stored start and end dates in StartDate and
        /// EndDate.
        /// </summary>
        public DateRangeType DateRangeType;

        /// <summary>
        /// GA4 switches GetUrl to path substitution and is also passed to the column and filter
        /// converters so they can produce the matching names.
        /// </summary>
        public GoogleAnalyticsPropertyType PropertyType;

        /// <summary>
        /// In DirectUrl mode this replaces the URL entirely, so the urlNoQueryString passed to
        /// GetUrl is ignored.
        /// </summary>
        public string QueryUrl;
        public string QueryBody; //--POST method Body if any

        /// <summary>
        /// Fallback whenever a profileId argument is null or empty.
        /// </summary>
        public string ProfileId;
        public int MaxRows;
        /// <summary>
        /// Comma-separated list, required by GenQueryString and converted by CleanColumns for the
        /// GA4 body.
        /// </summary>
        public string Metrics;
        public string Dimensions;
        /// <summary>
        /// Either plain filter text or JSON recognised by GaFilter.IsJson; both forms are accepted
        /// by the query string and the body builders.
        /// </summary>
        public string Filters;
        /// <summary>
        /// Comma-separated entries; the v3 query string sends it as written, while the GA4 body
        /// only keeps entries carrying a dim: or met: prefix, optionally led by "-".
        /// </summary>
        public string Sort;

        public string QuotaUser;

        public string Segment;
        public string SamplingLevel;

        public string UserIp;

        public string IncludeEmptyRows;

        public string PrettyPrint;

        public string Fields;

        /// <summary>
        /// The v3 query string and template URLs send it only when it is above 1; the GA4 body
        /// always sends it as pageToken.
        /// </summary>
        public long StartIndex;

        /// <summary>
        /// Adds prettyPrint=true to DirectUrl v3 URLs and template URLs when set.
        /// </summary>
        public bool PreviewMode;

        public TelriTor.Common.ILogger Logger = new TelriTor.Common.ConsoleLogger();

        /// <summary>
        /// Values of zero or below fall back to 10000 in GetMaxResults, but GenQueryString reads
        /// this field directly.
        /// </summary>
        public int MaxResults = 10000;


        //--Special Tokens
        public const string TODAY = "today";
        public const string THIS_YEAR_START = "{{THIS-YEAR-START}}";
        public const string THIS_MONTH_START = "{{THIS-MONTH-START}}";

        /// <summary>
        /// JSON keys for the numeric value object in GA4 metric filters, chosen by
        /// GetNumericValueType.
        /// </summary>
        private const string DOUBLE_VALUE = "doubleValue";
        private const string INT64_VALUE = "int64Value";

        private string _startDate;
        private string _endDate;

        /// <summary>
        /// While DateRangeType is not None, the range is recomputed as yyyy-MM-dd on every read and
        /// the stored value is ignored, though it is kept for when the type returns to None.
        /// </summary>
        public string StartDate
        {
            get
            {
                if (DateRangeType != DateRangeType.None)
                {
                    string rangeEnd;
                    string rangeStart;
                    // Both ends are computed on each call; only the start is used here.
                    CommonUtil.GetDateRangeInString(DateRangeType, out rangeStart, out rangeEnd, "yyyy-MM-dd");
                    return rangeStart;
                }

                return _startDate;
            }
            set { _startDate = value; }
        }

        /// <summary>
        /// Mirrors StartDate, returning the end of the computed range while DateRangeType is not
        /// None.
        /// </summary>
        public string EndDate
        {
            get
            {
                if (DateRangeType != DateRangeType.None)
                {
                    string rangeEnd;
                    string rangeStart;
                    CommonUtil.GetDateRangeInString(DateRangeType, out rangeStart, out rangeEnd, "yyyy-MM-dd");
                    return rangeEnd;
                }

                return _endDate;
            }
            set { _endDate = value; }
        }

        /// <summary>
        /// Clears only the paging position; every other field keeps its value for the next page
        /// request.
        /// </summary>
        public void Reset()
        {
            StartIndex = 0;
        }

        /// <summary>
        /// Sort prefixes: an entry such as "-met:sessions" becomes a descending order on the field
        /// "sessions".
        /// </summary>
        public const string PREFIX_METRIC_ORDER_BY = "met:";
        public const string PREFIX_DIMENSION_ORDER_BY = "dim:";
        public const string PREFIX_DESC_ORDER_BY = "-";

        private bool IsGa4
        {
            get
            {
                return PropertyType == GoogleAnalyticsPropertyType.GA4;
            }
        }


        /// <summary>
        /// A non-empty profileId argument overrides ProfileId. Each mode builds its own URL, so
        /// only the GA4 custom path keeps the result of the substitution below.
        /// </summary>
        public string GetUrl(string baseUrl, string urlNoQueryString, string profileId)
        {
            if (string.IsNullOrEmpty(profileId))
                profileId = ProfileId;

            string url = urlNoQueryString;

            // For GA4 a {0} in the path takes the profile id: "x/{0}/y" with "123" gives
            // "x/123/y". DirectUrl and FromTemplate later overwrite this value.
            if (IsGa4)
            {
                if (urlNoQueryString.Contains("{0}"))
                    url = String.Format(url, profileId);
            }


            if (QueryMode == GoogleDataQueryMode.DirectUrl)
            {
                // The URL computed above is discarded in this mode.
                url = QueryUrl;

                if (!IsGa4) //For V3
                {
                    // This is a plain substring test, so a URL containing "max-results" anywhere
                    // is left without the appended limit.
                    if (!url.Contains("max-results")) //for v3 : add max results if not present
                    {
                        int maxResults = GetMaxResults();
                        url = WebUtil.AppendParameterToSingleUri(url, "max-results", maxResults.ToString(), true)
                            .ToString();
                    }

                    AppendPrettyPrint(ref url, PreviewMode); //for V3
                }
            }
            else if (QueryMode == GoogleDataQueryMode.FromTemplate)
            {
                // Templates always produce v3-style URLs, even when the property type is GA4.
                url = GenUrlFromTemplate(Template, baseUrl, profileId);
            }
            else
            {
                // A GA4 custom query keeps the bare path because its parameters travel in the body
                // from GetBody.
                if (!IsGa4)
                {
                    string qs = GenQueryString(profileId);
                    url = url + qs;
                }
            }

            CleanDynamicVars(ref url);

            return url;
        }

        /// <summary>
        /// Zero or negative falls back to 10000. For example, MaxResults = 0 gives 10000, and 500
        /// stays 500.
        /// </summary>
        public int GetMaxResults()
        {
            int maxResults = MaxResults;
            if (maxResults <= 0)
                maxResults = 10000;

            return maxResults;
        }

        private static void CleanDynamicVars(ref string v1)
        {
        }

        /// <summary>
        /// Does nothing outside preview mode; the substring check keeps the parameter from being
        /// added twice.
        /// </summary>
        private static void AppendPrettyPrint(ref string v1, bool previewMode)
        {
            if (previewMode)
            {
                if (!v1.Contains("prettyPrint"))
                {
                    v1 = WebUtil.AppendParameterToSingleUri(v1, "prettyPrint", "true", true).ToString();
                }
            }
        }


        /// <summary>
        /// Resolves the profile id and gathers the current dates, limit and paging position for the
        /// static builder.
        /// </summary>
        private string GenUrlFromTemplate(GoogleDataQueryTemplate template, string baseUrl, string profileId)
        {
            int maxResults = GetMaxResults();

            string profileIDToUse = profileId;

            if (string.IsNullOrEmpty(profileId))
                profileIDToUse = ProfileId;

            return GenUrlFromTemplate(template, baseUrl, maxResults, profileIDToUse, StartDate, EndDate, StartIndex,
                PreviewMode);
        }

        /// <summary>
        /// An empty baseUrl falls back to the v3 endpoint. The metadata templates ignore the
        /// profile, dates and limit and carry their own max-results of 1000. Report templates embed
        /// the id as "ga:" followed by the profile id.
        /// </summary>
        private static string GenUrlFromTemplate(GoogleDataQueryTemplate template, string baseUrl, int maxResults,
            string profileId, string startDate, string endDate, long startIndex, bool preview)
        {
            if (string.IsNullOrEmpty(baseUrl))
            {
                baseUrl = "https://www.googleapis.com/analytics/v3/";
            }

            string data = "";

            switch (template)
            {
                //METADATA RELATED TEMPLATES
                case GoogleDataQueryTemplate.MetaAccounts:
                    data = "management/accounts?max-results=1000";
                    break;
                case GoogleDataQueryTemplate.MetaProfiles:
                    data = "management/accounts/~all/webproperties/~all/profiles?max-results=1000";
                    break;
                case GoogleDataQueryTemplate.MetaViews:
                    data = "data/ga/columns?reportType=ga&max-results=1000";
                    break;
                case GoogleDataQueryTemplate.MetaColumns:
                    data = "metadata/ga/columns";
                    break;
                case GoogleDataQueryTemplate.MetaSegments:
                    data = "management/segments/?max-results=1000";
                    break;

                case GoogleDataQueryTemplate.WebTrafficReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&dimensions=ga:source,ga:medium&metrics=ga:visitors,ga:sessions,ga:bounceRate,ga:pageviewsPerSession,ga:avgSessionDuration,ga:sessionsPerUser,ga:newVisits,ga:percentNewVisits,ga:visits,ga:totalEvents,ga:goalConversionRateAll,ga:goal1Completions,ga:goal2Completions,ga:goal3Completions,ga:goal4Completions,ga:goalCompletionsAll&sort=-ga:sessions&filters=ga:medium%3D%3Dorganic,ga:medium%3D%3Dreferral,ga:medium%3D%3Dsocial,ga:medium%3D%3D(none)&max-results={3}",
                            profileId, startDate, endDate, maxResults);
                    break;
                case GoogleDataQueryTemplate.WebPaidTrafficReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&dimensions=ga:source,ga:campaign&metrics=ga:visitors,ga:sessions,ga:bounceRate,ga:pageviewsPerSession,ga:avgSessionDuration,ga:sessionsPerUser,ga:newVisits,ga:percentNewVisits,ga:visits,ga:totalEvents,ga:goalConversionRateAll,ga:goal1Completions,ga:goal2Completions,ga:goal3Completions,ga:goal4Completions,ga:goalCompletionsAll&sort=-ga:sessions&filters=ga:medium%3D%3Dcpc,ga:medium%3D%3Dppc,ga:medium%3D%3Dcpm,ga:medium%3D%3Dcpv,ga:medium%3D%3Dcpp&max-results={3}",
                            profileId, startDate, endDate, maxResults);
                    break;
                case GoogleDataQueryTemplate.WebMobileAndTabletTrafficReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&dimensions=ga:operatingSystem,ga:deviceCategory&metrics=ga:visitors,ga:sessions,ga:bounceRate,ga:pageviewsPerSession,ga:avgSessionDuration,ga:sessionsPerUser,ga:newVisits,ga:percentNewVisits,ga:visits,ga:totalEvents,ga:goalConversionRateAll,ga:goal1Completions,ga:goal2Completions,ga:goal3Completions,ga:goal4Completions,ga:goalCompletionsAll&sort=-ga:sessions&filters=ga:deviceCategory%3D%3Dmobile,ga:deviceCategory%3D%3Dtablet&max-results={3}",
                            profileId, startDate, endDate, maxResults);
                    break;
                case GoogleDataQueryTemplate.WebKeywordAnalysisReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&dimensions=ga:keyword,ga:source,ga:medium,ga:landingPagePath&metrics=ga:visits,ga:bounceRate,ga:newVisits,ga:totalEvents,ga:avgSessionDuration,ga:pageviewsPerSession,ga:goal1Completions&sort=-ga:visits&filters=ga:keyword!%3D(not%20set),ga:keyword!%3D(not%20provided)&max-results={3}",
                            profileId, startDate, endDate, maxResults);
                    break;
                case GoogleDataQueryTemplate.WebReferralTrafficReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&dimensions=ga:source,ga:medium,ga:campaign,ga:referralPath&metrics=ga:visitors,ga:sessions,ga:bounceRate,ga:pageviewsPerSession,ga:avgSessionDuration,ga:sessionsPerUser,ga:newVisits,ga:percentNewVisits,ga:visits,ga:totalEvents,ga:goalConversionRateAll,ga:goal1Completions,ga:goal2Completions,ga:goal3Completions,ga:goal4Completions,ga:goalCompletionsAll&sort=-ga:sessions&filters=ga:medium%3D%3Dreferral&max-results={3}",
                            profileId, startDate, endDate, maxResults);
                    break;
                case GoogleDataQueryTemplate.WebSpeedByDateReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&metrics=ga:pageLoadTime,ga:avgPageLoadTime,ga:pageDownloadTime,ga:avgPageDownloadTime,ga:redirectionTime,ga:avgRedirectionTime,ga:serverConnectionTime,ga:avgServerConnectionTime,ga:serverResponseTime,ga:avgServerResponseTime&sort=ga:date&dimensions=ga:date&max-results={3}",
                            profileId, startDate, endDate, maxResults);
                    break;
                case GoogleDataQueryTemplate.WebSpeedByPageReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&metrics=ga:pageLoadTime,ga:avgPageLoadTime,ga:pageDownloadTime,ga:avgPageDownloadTime,ga:redirectionTime,ga:avgRedirectionTime,ga:serverConnectionTime,ga:avgServerConnectionTime,ga:serverResponseTime,ga:avgServerResponseTime&dimensions=ga:pagePath,ga:pageTitle,ga:landingPagePath&sort=-ga:avgPageLoadTime&filters=ga:pageLoadTime%3E=0&max-results={3}",
                            profileId, startDate, endDate, maxResults);
                    break;
                case GoogleDataQueryTemplate.WebChannelTrafficReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&metric=ga:visitors,ga:sessions,ga:bounceRate,ga:pageviewsPerSession,ga:avgSessionDuration,ga:sessionsPerUser,ga:newVisits,ga:percentNewVisits,ga:visits,ga:totalEvents,ga:goalConversionRateAll,ga:goal1Completions,ga:goal2Completions,ga:goal3Completions,ga:goal4Completions,ga:goalCompletionsAll&dimensions=ga:channelGrouping&sort=-ga:sessions&metrics=ga:sessions%2Cga:users%2Cga:pageviews%2Cga:organicSearches%2Cga:bounces&max-results={3}",
                            profileId, startDate, endDate, maxResults);
                    break;


                // From here on, the dimension and metric lists pass through WebUtil.UrlEncode,
                // while the earlier templates write them literally with pre-encoded filter text.
                case GoogleDataQueryTemplate.EcommerceSalesReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&dimensions={3}&metrics={4}&max-results={5}",
                            profileId, startDate, endDate,
                            WebUtil.UrlEncode(
                                "ga:source,ga:deviceCategory,ga:medium,ga:campaign,ga:countryIsoCode,ga:paymentMethod,ga:shippingMethod,ga:currencyCode,ga:productName,ga:productSku,ga:productBrand,ga:productCategory,ga:productCategoryHierarchy,ga:productCouponCode"),
                            WebUtil.UrlEncode(
                                "ga:transactionRevenue,ga:transactionTax,ga:transactionShipping,ga:transactionUsers,ga:transactionsPerSession,ga:revenuePerTransaction,ga:transactions,ga:productRefundAmount"),
                            maxResults);
                    break;
                case GoogleDataQueryTemplate.EcommerceTransactionsReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&dimensions={3}&metrics={4}&max-results={5}",
                            profileId, startDate, endDate,
                            WebUtil.UrlEncode(
                                "ga:source,ga:medium,ga:keyword,ga:deviceCategory,ga:landingPagePath,ga:countryIsoCode,ga:transactionId"),
                            WebUtil.UrlEncode(
                                "ga:transactionRevenue,ga:productRevenuePerPurchase,ga:itemRevenue,ga:transactionTax,ga:transactionShipping,ga:itemQuantity,ga:transactionUsers,ga:transactionsPerSession,ga:ecommerceConversionRate"),
                            maxResults);
                    break;
                case GoogleDataQueryTemplate.AdWordsCampaignPerformanceReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&dimensions={3}&metrics={4}&max-results={5}",
                            profileId, startDate, endDate,
                            WebUtil.UrlEncode("ga:campaign,ga:adGroup,ga:adwordsCustomerID,ga:date"),
                            WebUtil.UrlEncode(
                                "ga:impressions,ga:adClicks,ga:adCost,ga:CPM,ga:CPC,ga:CTR,ga:costPerGoalConversion,ga:costPerConversion,ga:costPerTransaction"),
                            maxResults);
                    break;
                case GoogleDataQueryTemplate.AdWordsKewordsPerformanceReport:
                    data =
                        String.Format(
                            "data/ga?ids=ga:{0}&start-date={1}&end-date={2}&dimensions={3}&metrics={4}&filters={5}&max-results={6}",
                            profileId, startDate, endDate,
                            WebUtil.UrlEncode("ga:campaign,ga:adGroup,ga:adwordsCustomerID,ga:date"),
                            WebUtil.UrlEncode(
                                "ga:impressions,ga:adClicks,ga:adCost,ga:CPM,ga:CPC,ga:CTR,ga:costPerGoalConversion,ga:costPerConversion,ga:costPerTransaction"),
                            "ga:impressions%3E0",
                            maxResults);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("template");
            }

            string url = WebUtil.Combine(baseUrl, data);

            // Values of 1 or below are left out. Text already containing start-index is also left
            // unchanged.
            if (startIndex > 1)
            {
                if (!url.Contains("start-index"))
                    url = url + "&start-index=" + startIndex;
            }


            AppendPrettyPrint(ref url, preview);

            return url;
        }

        /// <summary>
        /// Converts the comma list through GetDimMetricsConverted and wraps each result in double
        /// quotes, joined by commas, to form the inside of a JSON array. For example, two converted
        /// names a and b give "a","b".
        /// </summary>
        private string CleanColumns(string input)
        {
            StringBuilder sb = new StringBuilder();

            string[] vals = GoogleAnalyticsRestHelper.GetDimMetricsConverted(input, PropertyType);

            int cnt = 0;
            foreach (string d in vals)
            {
                if (cnt > 0) sb.Append(",");

                sb.Append("\"" + d + "\"");
                cnt++;
            }


            return sb.ToString();
        }

        /// <summary>
        /// Turns Sort into the inside of the orderBys array. For example, "-met:sessions,dim:date"
        /// gives {"desc":"true","field":"sessions"},{"desc":"false","field":"date"}. The desc flag
        /// is written as a quoted string.
        /// </summary>
        private string CleanSorting()
        {
            //For example, if [device] is a dimension in your specified report, then we can sort the results by device (ie, alphabetically) in ascending order using the following sort param: sort=device. We can sort the results by device descending (ie, reverse-alphabetically) using the following sort param: sort=-device.
            //For example, if [visits] is a metric in your specified report, then you can sort the results by visits in ascending order using the following sort param: sort=visits. You can sort the results by visits in descending order using the following sort param: sort=-visits.


            StringBuilder sb = new StringBuilder();
            // The pieces are not trimmed, so " met:x" matches neither prefix and is dropped, and
            // empty pieces from ",," are skipped.
            string[] vals = Sort.Split(','); //==> visits, -entrances

            int cnt = 0;
            foreach (string d in vals)
            {
                string c = d;
                if (c == "")
                    continue;

                // The separator is written only for an entry with a dim: or met: prefix that
                // follows an entry already written.
                if (sb.Length > 0 && (c.TrimStart('-').StartsWith(PREFIX_DIMENSION_ORDER_BY) || c.TrimStart('-').StartsWith(PREFIX_METRIC_ORDER_BY))) sb.Append(",");

                string dir = "false";
                if (c.StartsWith("-"))
                {
                    dir = "true";
                    c = c.TrimStart('-');
                }

                // An entry with neither prefix writes nothing. Replace strips every occurrence of
                // the prefix, not only the leading one.
                if (c.StartsWith(PREFIX_DIMENSION_ORDER_BY))
                {
                    sb.Append("{\"desc\":\"" + dir + "\",\"field\":\"" + c.Replace(PREFIX_DIMENSION_ORDER_BY, "") +
                              "\"}");
                }
                else if (c.StartsWith(PREFIX_METRIC_ORDER_BY))
                {
                    sb.Append("{\"desc\":\"" + dir + "\",\"field\":\"" + c.Replace(PREFIX_METRIC_ORDER_BY, "") + "\"}");
                }

                cnt++;
            }

            return sb.ToString();
        }

        private string CleanDimensions()
        {
            return CleanColumns(Dimensions);
        }

        private string CleanMetrics()
        {
            return CleanColumns(Metrics);
        }

        /// <summary>
        /// Builds the v3 query string starting with "?". The ids parameter is written with noamp so
        /// the first parameter has no leading "&amp;". Parameters with empty values are left out,
        /// except the four asserted ones.
        /// </summary>
        private string GenQueryString(string profileId)
        {
            if (string.IsNullOrEmpty(profileId))
                profileId = ProfileId;


            StringBuilder querystring = new StringBuilder();
            querystring.Append("?");

            // The profile id gets a "ga:" prefix unless it already has one. For example, "12345"
            // becomes "ga:12345" before URL encoding.
            AppendParamToQueryString(querystring, "ids", !string.IsNullOrEmpty(profileId) ? CleanValue("ga:", profileId) : "", true, true);

            AppendParamToQueryString(querystring, "start-date", StartDate, true);
            AppendParamToQueryString(querystring, "end-date", EndDate, true);
            AppendParamToQueryString(querystring, "dimensions", Dimensions);
            AppendParamToQueryString(querystring, "metrics", Metrics, true);
            AppendParamToQueryString(querystring, "sort", Sort);
            // The filter dialog's JSON goes as the filter text it stands for.
            AppendParamToQueryString(querystring, "filters", GaFilter.IsJson(Filters) ? GaFilter.CreateFilterInfo(Filters, PropertyType).ToString() : Filters);
            AppendParamToQueryString(querystring, "segment", Segment);
            AppendParamToQueryString(querystring, "samplingLevel", SamplingLevel);
            // Paging is sent only past the first row. For example, StartIndex 0 or 1 sends
            // nothing, and 10001 sends start-index=10001.
            AppendParamToQueryString(querystring, "start-index", StartIndex > 1 ? StartIndex.ToString() : "");
            AppendParamToQueryString(querystring, "max-results", MaxResults > 0 ? MaxResults.ToString() : "");
            AppendParamToQueryString(querystring, "include-empty-rows", CleanBool(IncludeEmptyRows));
            AppendParamToQueryString(querystring, "userIp", UserIp);
            AppendParamToQueryString(querystring, "fields", Fields);
            AppendParamToQueryString(querystring, "prettyPrint", CleanBool(PrettyPrint));
            AppendParamToQueryString(querystring, "quotaUser", QuotaUser);

            return querystring.ToString();
        }

        // ReSharper disable once FunctionComplexityOverflow
        public string GetBody()
        {
            // In DirectUrl mode the caller's body is returned unchanged, including null or empty,
            // except for patching the startIndex value.
            if (QueryMode == GoogleDataQueryMode.DirectUrl)
            {
                if (string.IsNullOrEmpty(QueryBody))
                    return QueryBody;

                // This regex replaces the text from the "startIndex" key up to and including the
                // first comma after it with "startIndex": "N",.
                if (StartIndex > 0)
                    return RegxHelper.Replace(QueryBody, "\"startIndex\"\\s*:\\s*.*?,",
                        "\"startIndex\": \"" + StartIndex + "\",", false);

                // Reached when StartIndex is 0 or less, so the caller's body stands as written.
                return QueryBody;
            }

            // The indents only shape the text for reading; the result is JSON either way.
            string memberIndent = "                ";
            string itemIndent = "            ";


            StringBuilder body = new StringBuilder();
            // The doubled brace in the format string writes a single "{".
            body.AppendFormat("{{")
                .AppendLine();

            // Records whether a member has been written, so a comma line goes before each later
            // member and never before the first.
            bool prevSection = false;

            // dateRanges is written only when StartDate is non-empty; EndDate goes in as-is even
            // if empty.
            if (!string.IsNullOrEmpty(StartDate))
            {
                if (prevSection)
                    body.AppendLine(memberIndent + ",");

                body.AppendLine(memberIndent + "\"dateRanges\": [");
                body.AppendLine(itemIndent + "{\"startDate\": \"" + StartDate + "\",\"endDate\": \"" + EndDate + "\"}");
                body.AppendLine(memberIndent + "]");

                prevSection = true;
            }

            if (!string.IsNullOrEmpty(Dimensions))
            {
                if (prevSection)
                    body.AppendLine(memberIndent + ",");

                body.AppendLine(memberIndent + "\"dimensions\": [");
                body.AppendLine(itemIndent + CleanDimensions());
                body.AppendLine(memberIndent + "]");

                prevSection = true;
            }


            if (!string.IsNullOrEmpty(Metrics))
            {
                if (prevSection)
                    body.AppendLine(memberIndent + ",");


                body.AppendLine(memberIndent + "\"metrics\": [");
                body.AppendLine(itemIndent + CleanMetrics());
                body.AppendLine(memberIndent + "]");

                prevSection = true;
            }


            // Filters is parsed once per column type; each call returns null when no condition of
            // that type exists, and that section is then omitted.
            if (!string.IsNullOrEmpty(Filters))
            {
                string dmf = GenFilterJsonStringFromSQL(GaColumnType.DIMENSION);
                if (!string.IsNullOrEmpty(dmf))
                {
                    if (prevSection)
                        body.AppendLine(memberIndent + ",");

                    body.AppendLine(dmf);
                    prevSection = true;
                }


                string mf = GenFilterJsonStringFromSQL(GaColumnType.METRIC);
                if (!string.IsNullOrEmpty(mf))
                {
                    if (prevSection)
                        body.AppendLine(memberIndent + ",");

                    body.AppendLine(mf);
                    prevSection = true;
                }
            }


            if (!string.IsNullOrEmpty(Sort))
            {
                if (prevSection)
                    body.AppendLine(memberIndent + ",");

                body.AppendLine(memberIndent + "\"orderBys\": [");
                body.AppendLine(itemIndent + CleanSorting());
                body.AppendLine(memberIndent + "]");

                prevSection = true;
            }


            // pageSize always follows, so a comma is needed whenever any section was written.
            if (prevSection)
                body.AppendLine(memberIndent + ",");

            // Uses GetMaxResults, so a MaxResults of 0 sends 10000; the trailing comma separates
            // it from pageToken.
            body.AppendLine(memberIndent + "\"pageSize\": " + GetMaxResults() + ",");
            // Written as a bare number, for example "pageToken": 0 after Reset.
            body.AppendLine(memberIndent + "\"pageToken\": " + StartIndex);
            body.AppendLine("}");

            return body.ToString();
        }


        // ReSharper disable once FunctionComplexityOverflow
        private string GenFilterJsonStringFromSQL(GaColumnType ofType)
        {
            //CHECK MORE AT
            //UNIVERSAL ANALYTICS https://developers.google.com/analytics/devguides/reporting/core/v3/reference
            //GA4 https://developers.google.com/analytics/devguides/reporting/data/v1/rest/v1beta/FilterExpression

            string indent1 = "                ";
            string indent2 = "            ";
            string indent3 = "                    ";
            string indent4 = "                        ";
            string indent5 = "                           ";
            string indent6 = "                              ";
            string indent7 = "                                  ";
            string indent8 = "                                      ";
            string indent9 = "                                          ";

            // The top-level member name depends on which column type this call renders.
            string prop = ofType == GaColumnType.DIMENSION ? "\"dimensionFilter\"" : "\"metricFilter\"";

            if (string.IsNullOrEmpty(Filters))
                return null;


            // Filters is trimmed before parsing, so surrounding whitespace does not affect
            // IsJson-style detection inside GaFilter.
            GaFilter filter = GaFilter.CreateFilterInfo(Filters.Trim(), PropertyType);


            //Check if any filter valid for current column type entered ( it matter if user passed DIMENSION filter in METRIC and vice versa , We should not generate dimension filter type in Metric section).
            //that way google will never get dimension filter expression inside metric section. and vice versa
            bool anyValid = false;
            foreach (GaConditionSet cs in filter.ConditionSets)
            {
                if (cs.Conditions.Where(x => x.ColumnType == ofType).Any())
                {
                    anyValid = true;
                    break;
                }
            }

            if (!anyValid)
                return null;

            StringBuilder sb = new StringBuilder();

            sb.AppendLine(indent1 + prop + ": {");


            // The outer group uses the filter-wide UseAnd. For metrics, UseAndForMetric overrides
            // it unless it is None.
            string and = filter.UseAnd ? "\"andGroup\": {" : "\"orGroup\": {";
            if (ofType == GaColumnType.METRIC && filter.UseAndForMetric != GaBool.None)
                and = filter.UseAndForMetric == GaBool.Yes ? "\"andGroup\": {" : "\"orGroup\": {";


            // NOT is likewise filter-wide, with FilterTypeForMetric overriding it for metrics
            // unless it is Default.
            bool ifTypeNot = filter.FilterType == GaFilterType.Not;
            if (ofType == GaColumnType.METRIC && filter.FilterTypeForMetric != GaFilterType.Default)
                ifTypeNot = filter.FilterTypeForMetric == GaFilterType.Not;


            // A NOT wraps its content in notExpression with no expressions array, while AND/OR
            // opens a group holding an expressions array of sets.
            if (ifTypeNot)
                sb.AppendLine(indent2 + "\"notExpression\": {");
            else
                sb.AppendLine(indent2 + and);


            if (!ifTypeNot)
                sb.AppendLine(indent3 + "\"expressions\": [");


            bool hasPrevCondition = false;
            bool hasPrevSet = false;

            foreach (GaConditionSet cs in filter.ConditionSets)
            {
                // With several sets, each inner group follows that set's own UseAnd. With one set,
                // the outer group's choice is reused for its inner group.
                if (filter.ConditionSets.Count > 1)
                    and = cs.UseAnd ? "\"andGroup\": {" : "\"orGroup\": {";

                List<GaCondition> temp_Conditions = cs.Conditions;
                var temp_Conditions_Where = temp_Conditions.Where(x => x.ColumnType == ofType);


                if (temp_Conditions_Where.Any())
                {
                    // Sets without a condition of this type are skipped entirely, so the
                    // separating comma only falls between sets that were written.
                    if (hasPrevSet)
                        sb.AppendLine(indent4 + ",");

                    if (!ifTypeNot)
                        sb.AppendLine(indent4 + "{");

                    sb.AppendLine(indent5 + and);
                    sb.AppendLine(indent6 + "\"expressions\": [");

                    // Reset per set so the first condition of each set gets no leading comma.
                    hasPrevCondition = false;
                    foreach (GaCondition c in temp_Conditions_Where)
                    {
                        // The comma goes on its own line because the previous condition ended with
                        // Append rather than AppendLine.
                        if (hasPrevCondition)
                            sb.AppendLine(",");


                        sb.AppendLine(indent7 + "{");
                        sb.AppendLine(indent8 + "\"filter\": {");

                        if (ofType == GaColumnType.DIMENSION)
                            AppendDimensionConditionString(sb, filter, c, indent9);
                        else
                            AppendMetricConditionString(sb, filter, c, indent9);

                        // Separates the condition object written above from the fieldName member.
                        sb.AppendLine(",");

                        sb.AppendLine(indent9 + "\"fieldName\": \"" + c.Column + "\"");
                        sb.AppendLine(indent8 + "}");
                        // Left without a newline so the next condition's comma, or the blank line
                        // at the end of the set, finishes the line.
                        sb.Append(indent7 + "}");

                        hasPrevCondition = true;
                    }


                    sb.AppendLine("");

                    sb.AppendLine(indent6 + "]");
                    sb.AppendLine(indent5 + "}");

                    if (!ifTypeNot)
                        sb.AppendLine(indent4 + "}");

                    hasPrevSet = true;
                }
            }


            if (!ifTypeNot)
                sb.AppendLine(indent3 + "]");

            sb.AppendLine(indent2 + "}");

            sb.AppendLine(indent1 + "}");

            // True once any condition was written, which the anyValid check makes the case; null
            // is returned otherwise, and GetBody then omits the section.
            if (hasPrevCondition)
                return sb.ToString();

            return null;
        }

        /// <summary>
        /// Only a "." decides the type. For example, "3.5" gives doubleValue, while "42", "1e5" and
        /// null give int64Value.
        /// </summary>
        private static string GetNumericValueType(string value)
        {
            if (value != null && value.Contains("."))
            {
                return DOUBLE_VALUE;
            }

            return INT64_VALUE;
        }

        /// <summary>
        /// BETWEEN expects "low,high". For example, "10,20.5" gives v1 "10" and v2 "20.5", and both
        /// are written as doubleValue because either side having a decimal point promotes the pair.
        /// Values past the second are ignored, and a missing second value throws. Any other
        /// operator is written verbatim as the operation with a single value.
        /// </summary>
        private static void AppendMetricConditionString(StringBuilder sb, GaFilter filter, GaCondition cnd,
            string indent = "")
        {
            string Operator = cnd.Operator;

            if (Operator == NumericOpGa4.BETWEEN.ToString())
            {
                string[] vals = cnd.Value.Split(',');

                string v1 = vals[0];
                string v2 = "";
                if (vals.Length > 1)
                    v2 = vals[1];

                if (v2 == "")
                    throw new Exception("V4 BETWEEN needs 2 value in metrics");


                string valueType = GetNumericValueType(v1);

                if (GetNumericValueType(v2) == DOUBLE_VALUE)
                    valueType = DOUBLE_VALUE;


                sb.Append(indent + "\"bAnyCaseMissingFilter\": true,");
                sb.Append("\"numericFilter\": {" +
                          "\"operation\": \"BETWEEN\", " +
                          "\"value\": {\"" + valueType + "\": \"" + v1 + "\"}, " +
                          "\"toValue\": {\"" + valueType + "\": \"" + v2 + "\"}");
                sb.Append("}");
            }
            else
            {
                string valueType = GetNumericValueType(cnd.Value);
                sb.Append(indent + "\"bAnyCaseMissingFilter\": true,");
                sb.Append("\"numericFilter\": {" +
                          "\"operation\": \"" + cnd.Operator + "\"" +
                          ",\"value\": {\"" + valueType + "\": \"" +
                          cnd.Value + "\"}");
                sb.Append("}");
            }
        }

        /// <summary>
        /// A trailing _CS marks a case-sensitive match. For example, "EXACT_CS" returns "EXACT" and
        /// sets caseSensitive to "true". Otherwise caseSensitive keeps the filter-wide value it
        /// arrived with.
        /// </summary>
        private static string RemoveSuffix(string filterType, ref string caseSensitive)
        {
            if (filterType == null)
                return null;

            if (filterType.EndsWith("_CS"))
            {
                caseSensitive = "true";
                filterType = filterType.Replace("_CS", "");
            }

            return filterType;
        }

        /// <summary>
        /// IN becomes an inListFilter. Any other operator, minus its _CS suffix, becomes the
        /// matchType of a stringFilter whose value is JSON-escaped. caseSensitive is written as a
        /// bare true or false.
        /// </summary>
        private static void AppendDimensionConditionString(StringBuilder sb, GaFilter filter, GaCondition cnd,
            string indent = "")
        {
            string caseSensitive = filter.CaseSensitive ? "true" : "false";
            string sFilterType = RemoveSuffix(cnd.Operator, ref caseSensitive);


            if (sFilterType == StringOpGa4.IN.ToString())
            {
                // Unquoted lists are quoted item by item. For example, a,b becomes "a","b". A
                // value that starts or ends with a quote is used as written.
                string sqlvals = cnd.Value;
                if (!sqlvals.StartsWith("\""))
                {
                    if (!sqlvals.EndsWith("\""))
                    {
                        string[] arrValues = sqlvals.Split(',');
                        sqlvals = string.Join(",", Array.ConvertAll(arrValues, value => "\"" + value + "\""));
                    }
                }


                sb.Append(indent + "\"bAnyCaseMissingFilter\": true,");
                sb.Append("    \"inListFilter\": {" +
                          "\"values\": [" + sqlvals + "],\"caseSensitive\": " +
                          caseSensitive);
                sb.Append("}");
            }
            else
            {
                sb.Append(indent + "\"bAnyCaseMissingFilter\": true,");
                sb.Append("    \"stringFilter\": {" +
                          "\"matchType\": \"" + sFilterType + "\", \"value\": \"" +
                          JsonHelper.EscapeForJson(cnd.Value) + "\"," + "\"caseSensitive\": " + caseSensitive);
                sb.Append("}");
            }
        }


        /// <summary>
        /// Adds the prefix once. For example, "12345" becomes "ga:12345", "ga:12345" stays the
        /// same, and empty input gives just "ga:".
        /// </summary>
        private string CleanValue(string prefix, string inp)
        {
            if (string.IsNullOrEmpty(inp))
                return prefix;

            if (inp.StartsWith(prefix))
                return inp;
            else
                return prefix + inp;
        }

        /// <summary>
        /// Lower-cases values such as "True" to "true". Null stays null, so the parameter is left
        /// out.
        /// </summary>
        private string CleanBool(string inp)
        {
            if (inp == null)
                return null;

            return inp.ToLowerInvariant();
        }

        /// <summary>
        /// For required parameters an empty value goes to AssertHelper.AssertNullArgument. If that
        /// returns, the empty value is still skipped. Only the value is URL-encoded; the name is
        /// written as given.
        /// </summary>
        private void AppendParamToQueryString(StringBuilder sb, string name, string value, bool assert = false,
            bool noamp = false)
        {
            if (assert)
            {
                if (string.IsNullOrEmpty(value))
                    AssertHelper.AssertNullArgument(value, name);
            }

            if (string.IsNullOrEmpty(value)) return;
            if (!noamp)
                sb.Append("&");
            sb.AppendFormat("{0}={1}", name, WebUtil.UrlEncode(value));
        }
    }
}
