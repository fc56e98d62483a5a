/*
 * Reads Google Analytics metadata, account listings and report data over REST for both UA and GA4
 * connections, and turns them into DataTables, typed responses and selection trees. Column
 * metadata and segments are downloaded once and kept in static fields that every caller shares.
 * The GA4 metadata is rewritten into the UA items shape, so the same filtering, lookup and tree
 * code serves both property types. Profile filter strings made of key=value pairs, each holding a
 * comma list or a regex: pattern, become account, tracker and profile criteria. These criteria
 * drive both the profile tree and the choice of profiles to query. Report rows are fetched page by
 * page through GetDataReader, which mutates the request object to advance paging, while
 * GetDataResponseFromRaw picks the response type from the request URL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TelriTor.Common;
using TelriTor.Common.Connectivity.OAuth;
using TelriTor.Common.Text;
using TelriTor.GoogleData.Common;
using TelriTor.Json;

namespace TelriTor.GoogleData.GoogleAnalytics
{
    /// <summary>
    /// Every member here is static, so the class holds no per-instance state and callers use the
    /// type name directly.
    /// </summary>
    public abstract class GoogleAnalyticsRestHelper : IGoogleDataHelper, IOAuthDataTest
    {
        /// <summary>
        /// UA resource paths are relative and are turned into full URLs by conn.GetApiUrl in
        /// downloadJson; entries containing {0} are string.Format templates that take a GA4
        /// property id.
        /// </summary>
        public const string RESOURCE_META_COLUMNS = "/metadata/ga/columns";
        public const string RESOURCE_META_COLUMNS_GA4 = "/properties/{0}/metadata";
        public const string RESOURCE_MANAGEMENT = "/management";
        public const string RESOURCE_MANAGEMENT_ACCOUNTS = "/management/accounts";
        public const string RESOURCE_MANAGEMENT_SEGMENTS = "/management/segments";
        public const string RESOURCE_ALL_WEBPROPS = "/management/accounts/~all/webproperties";
        /// <summary>
        /// Carries its own query string, so downloadJson appends later page tokens with &amp;
        /// rather than ?.
        /// </summary>
        public const string RESOURCE_ALL_PROFILES_GA4 = "/accountSummaries?pageSize=200";
        public const string RESOURCE_ALL_PROFILES = "/management/accounts/~all/webproperties/~all/profiles";
        public const string RESOURCE_ALL_GOALS = "/management/accounts/~all/webproperties/~all/profiles/goals";
        public const string RESOURCE_ALL_FILTERS = "/management/accounts/~all/filters";
        public const string RESOURCE_DATA = "/data/ga";
        /// <summary>
        /// The {0} placeholder is filled with the GA4 property id.
        /// </summary>
        public const string RESOURCE_DATA_GA4 = "/properties/{0}:runReport";

        /// <summary>
        /// JSONPath filters passed to JsonHelper: $.items[*] selects UA-style item lists, including
        /// the merged GA4 column JSON built by mergeGa4DimMetricsJson. The GA4 account path
        /// flattens every property summary of every account into one row each.
        /// </summary>
        private const string JSON_PATH_COLUMNS = "$.items[*]";
        private const string JSON_PATH_COLUMNS_GA4 = "$.accountSummaries[*].propertySummaries[*]";
        private const string JSON_PATH_COLUMNS_GA4_DIMS = "$.dimensions[*]";
        private const string JSON_PATH_COLUMNS_GA4_METRICS = "$.metrics[*]";
        private const string JSON_PATH_COLUMNS_GA4_ROWS = "$.rows[*]";

        /// <summary>
        /// Tab-separated mapping table read by LoadGa4VarMap. Each CRLF-separated data line holds a
        /// type letter (D or M), a display name, the UA name and the GA4 name, and only the third
        /// and fourth fields become key and value. Every line needs at least four non-empty
        /// tab-separated fields, since the loader indexes cols[0] to cols[3].
        /// </summary>
        const string GA4_API_TO_DIMS_METRICS_CONVERT_MAP = "Type\tField name\tUA Name\tGA4 equivalent name\r\n" +
            "M\tUsers\tga:users\ttotalUsers\r\n" +
            "M\tNew Users\tga:newUsers\tnewUsers\r\n" +
            "M\t1 Day Active Users\tga:1dayUsers\tactive1DayUsers\r\n" +
            "M\t7 Day Active Users\tga:7dayUsers\tactive7DayUsers\r\n" +
            "M\t28 Day Active Users\tga:28dayUsers\tactive28DayUsers\r\n" +
            "M\tNumber of Sessions per User\tga:sessionsPerUser\tsessionsPerUser\r\n" +
            "M\tSessions\tga:sessions\tsessions\r\n" +
            "M\tSession Duration\tga:sessionDuration\tuserEngagementDuration\r\n" +
            "M\tHits\tga:hits\teventCount\r\n" +
            "D\tFull Referrer\tga:fullReferrer\tpageReferrer\r\n" +
            "D\tCampaign\tga:campaign\tsessionCampaignName\r\n" +
            "D\tSource\tga:source\tsessionSource\r\n" +
            "D\tMedium\tga:medium\tsessionMedium\r\n" +
            "D\tCampaign Code\tga:campaignCode\tsessionCampaignId\r\n" +
            "D\tAd Format\tga:adFormat\tadFormat, in combination with adSourceName\r\n" +
            "D\tGoogle Ads: Ad Group\tga:adGroup\tsessionGoogleAdsAdGroupName\r\n" +
            "D\tAd Distribution Network\tga:adDistributionNetwork\tsessionGoogleAdsAdNetworkType\r\n" +
            "D\tSearch Query\tga:adMatchedQuery\tsessionGoogleAdsQuery\r\n" +
            "D\tGoogle Ads Campaign ID\tga:adwordsCampaignID\tsessionCampaignId\r\n" +
            "D\tGoogle Ads Ad Group ID\tga:adwordsAdGroupID\tsessionGoogleAdsAdGroupId\r\n" +
            "D\tGoogle Ads Creative ID\tga:adwordsCreativeID\tsessionGoogleAdsCreativeId\r\n" +
            "M\tAdvertiser ad clicks\tga:adClicks\tadvertiserAdClicks\r\n" +
            "M\tAdvertiser ad impressions\tga:impressions\tadvertiserAdImpressions\r\n" +
            "M\tAdvertiser ad cost\tga:adCost\tadveristerAdCost\r\n" +
            "D\tBrowser\tga:browser\tbrowser\r\n" +
            "D\tOperating System\tga:operatingSystem\toperatingSystem\r\n" +
            "D\tOperating System Version\tga:operatingSystemVersion\toperatingSystemVersion\r\n" +
            "D\tMobile Device Branding\tga:mobileDeviceBranding\tmobileDeviceBranding\r\n" +
            "D\tMobile Device Model\tga:mobileDeviceModel\tmobileDeviceModel\r\n" +
            "D\tDevice Category\tga:deviceCategory\tdeviceCategory\r\n" +
            "D\tData Source\tga:dataSource\tplatform\r\n" +
            "D\tCountry\tga:country\tcountry\r\n" +
            "D\tRegion\tga:region\tregion\r\n" +
            "D\tCity\tga:city\tcity\r\n" +
            "D\tCity ID\tga:cityId\tcityId\r\n" +
            "D\tCountry ISO Code\tga:countryIsoCode\tcountryId\r\n" +
            "D\tLanguage\tga:language\tlanguage\r\n" +
            "D\tScreen Resolution\tga:screenResolution\tscreenResolution\r\n" +
            "D\tHostname\tga:hostname\thostName\r\n" +
            "D\tPage\tga:pagePath\tpagePathPlusQueryString\r\n" +
            "D\tPage Title\tga:pageTitle\tpageTitle\r\n" +
            "M\tPageviews\tga:pageviews\tscreenPageViews\r\n" +
            "M\tTime on Page\tga:timeOnPage\tuserEngagementDuration\r\n" +
            "D\tApp Version\tga:appVersion\tappVersion\r\n" +
            "D\tScreen Name\tga:screenName\tunifiedScreenName\r\n" +
            "M\tScreen Views\tga:screenviews\tscreenPageViews\r\n" +
            "D\tEvent Label\tga:eventLabel\teventName\r\n" +
            "M\tTotal Events\tga:totalEvents\teventCount\r\n" +
            "M\tEvent Value\tga:eventValue\teventValue\r\n" +
            "D\tItem Brand\tga:productBrand\titemBrand\r\n" +
            "D\tItem Category\tga:productCategory\titemCategory\r\n" +
            "D\tItem Category (Enhanced Ecommerce)\tga:productCategoryHierarchy\titemCategory\r\n" +
            "D\tItem ID\tga:productSku\titemId\r\n" +
            "D\tItem list name\tga:productListName\titemListName\r\n" +
            "D\tItem name\tga:productName\titemName\r\n" +
            "D\tItem promotion creative name\tga:internalPromotionCreative\titemPromotionCreativeName\r\n" +
            "D\tItem promotion ID\tga:internalPromotionId\titemPromotionId\r\n" +
            "D\tItem promotion name\tga:internalPromotionName\titemPromotionName\r\n" +
            "D\tOrder Coupon Code\tga:orderCouponCode\torderCoupon\r\n" +
            "D\tTransaction ID\tga:transactionId\ttransactionId\r\n" +
            "M\tAdd-to-carts\tga:productAddsToCart\taddToCarts\r\n" +
            "M\tCart-to-view rate\tga:cartToDetailRate\tcartToViewRate\r\n" +
            "M\tCheckouts\tga:productCheckouts\tcheckouts\r\n" +
            "M\tEcommerce purchases\tga:uniquePurchases\tecommercePurchases\r\n" +
            "M\tItem list click through rate\tga:productListCTR\titemListClickThroughRate\r\n" +
            "M\tItem list clicks\tga:productListClicks\titemListClicks\r\n" +
            "M\tItem list views\tga:productListViews\titemListViews\r\n" +
            "M\tItem promotion click through rate\tga:internalPromotionCTR\titemPromotionClickThroughRate\r\n" +
            "M\tItem promotion clicks\tga:internalPromotionClicks\titemPromotionClicks\r\n" +
            "M\tItem promotion views\tga:internalPromotionViews\titemPromotionViews\r\n" +
            "M\tItem purchase quantity\tga:itemQuantity\titemPurchaseQuantity\r\n" +
            "M\tItem revenue\tga:itemRevenue\titemRevenue\r\n" +
            "M\tItem views\tga:productDetailViews\titemViews\r\n" +
            "D\tDate\tga:date\tdate\r\n" +
            "D\tYear\tga:year\tyear\r\n" +
            "D\tMonth of the year\tga:month\tmonth\r\n" +
            "D\tWeek of the Year\tga:week\tweek\r\n" +
            "D\tDay of the month\tga:day\tday\r\n" +
            "D\tHour\tga:hour\thour\r\n" +
            "D\tMinute\tga:minute\tminute\r\n" +
            "D\tMonth Index\tga:nthMonth\tnthMonth\r\n" +
            "D\tWeek Index\tga:nthWeek\tnthWeek\r\n" +
            "D\tDay Index\tga:nthDay\tnthDay\r\n" +
            "D\tMinute Index\tga:nthMinute\tnthMinute\r\n" +
            "D\tDay of Week\tga:dayOfWeek\tdayOfWeek\r\n" +
            "D\tHour of Day\tga:dateHour\tdateHour\r\n" +
            "D\tDate Hour and Minute\tga:dateHourMinute\tdateHourMinute\r\n" +
            "D\tHour Index\tga:nthHour\tnthHour\r\n" +
            "D\tAge\tga:userAgeBracket\tuserAgeBracket\r\n" +
            "D\tGender\tga:userGender\tuserGender\r\n" +
            "D\tIn-Market Segment\tga:interestInMarketCategory\tbrandingInterest\r\n" +
            "D\tAcquisition Campaign\tga:acquisitionCampaign\tfirstUserCampaignName\r\n" +
            "D\tAcquisition Medium\tga:acquisitionMedium\tfirstUserMedium\r\n" +
            "D\tAcquisition Source\tga:acquisitionSource\tfirstUserSource\r\n" +
            "D\tCohort\tga:cohort\tcohort\r\n" +
            "D\tDay\tga:cohortNthDay\tcohortNthDay\r\n" +
            "D\tMonth\tga:cohortNthMonth\tcohortNthMonth\r\n" +
            "D\tWeek\tga:cohortNthWeek\tcohortNthWeek\r\n" +
            "M\tUsers\tga:cohortActiveUsers\tcohortActiveUsers\r\n" +
            "M\tTotal Users\tga:cohortTotalUsers\tcohortTotalUsers\r\n" +
            "D\tDefault Channel Grouping\tga:channelGrouping\tsessionDefaultChannelGrouping";

        /// <summary>
        /// Process-wide caches shared by every connection. dtColumns and responseColumn hold the
        /// same column metadata as a table and as typed objects, and dtSegments with
        /// responseSegment do the same for segments. jsonColumns and jsonSegments receive the raw
        /// JSON that those typed objects are deserialized from.
        /// </summary>
        static DataTable dtColumns, dtSegments;
        static string jsonColumns, jsonSegments;
        static GoogleSegmentResponse responseSegment;
        static GoogleColumnResponse responseColumn;
        /// <summary>
        /// Property type that the columns cache was loaded for; ResetCacheIfNeeded compares the
        /// connection's type against it.
        /// </summary>
        static GoogleAnalyticsPropertyType propertyType;

        /// <summary>
        /// Only columns whose attributes.status equals this value are offered; GA4 columns always
        /// carry it because appendDimMetricJson writes it into every item.
        /// </summary>
        private const string STATUS_PUBLIC = "PUBLIC";
        /// <summary>
        /// Values compared with attributes.type of each column; the GA4 merge writes DIMENSION for
        /// dimensions and METRIC for metrics.
        /// </summary>
        public const string COL_TYPE_DIMENSION = "DIMENSION";
        public const string COL_TYPE_METRIC = "METRIC";
        public const string COL_TYPE_SEGMENT = "SEGMENT";
        public const string COL_TYPE_ALL = "ALL";

        /// <summary>
        /// Serializes the check-then-load in GetCachedColumns, so concurrent first callers wait for
        /// a single download instead of each fetching the metadata.
        /// </summary>
        static object GetColumnsLockObj = new object();
        /// <summary>
        /// Report whether a cache is loaded, without starting a download.
        /// </summary>
        public static bool HasSegmentsCached => dtSegments != null;
        public static bool HasColumnsCached => dtColumns != null;

        /// <summary>
        /// Clears only the column table, and only when the connection's property type differs from
        /// the one the cache was loaded for; the next GetCachedColumns call then downloads again.
        /// Example: columns were cached for UA and a GA4 connection arrives, so dtColumns becomes
        /// null and GA4 metadata is fetched on next use. A null conn or a matching type leaves the
        /// cache as it is. responseColumn keeps its old objects until that reload replaces them.
        /// </summary>
        public static void ResetCacheIfNeeded(GoogleDataConnection conn)
        {
            if (conn != null && propertyType != conn.PropertyType)
            {
                dtColumns = null; //Reset cache so it will be loaded again with change prop type
            }
        }

        /// <summary>
        /// Returns the cached column table and loads it on first use. downloadColumns must run
        /// before the deserialize call because it sets jsonColumns as a side effect. The table, the
        /// typed response and the property type are then stored together so that they describe the
        /// same download.
        /// </summary>
        private static DataTable GetCachedColumns(GoogleDataConnection conn)
        {
            lock (GetColumnsLockObj)
            {
                if (dtColumns != null) return dtColumns;

                DataTable dt = downloadColumns(conn);
                GoogleColumnResponse colRes = JsonHelper.DeserializeFromString<GoogleColumnResponse>(jsonColumns);
                dtColumns = dt;
                responseColumn = colRes;
                // Recorded so ResetCacheIfNeeded can tell when a connection with another property
                // type needs fresh metadata.
                propertyType = conn.PropertyType;

                return dt;
            }
        }

        /// <summary>
        /// Same load-once pattern as GetCachedColumns, applied to segments: downloadSegments fills
        /// jsonSegments before it is deserialized into responseSegment. Nothing in this class
        /// clears dtSegments, so once loaded, the segments stay cached.
        /// </summary>
        private static DataTable GetCachedSegmentsTable(GoogleDataConnection conn)
        {
            if (dtSegments != null) return dtSegments;
            dtSegments = downloadSegments(conn);
            responseSegment = JsonHelper.DeserializeFromString<GoogleSegmentResponse>(jsonSegments);
            return dtSegments;
        }

        /// <summary>
        /// Loads the column cache if needed, then returns the public dimensions as a new list
        /// sorted by group. OrderBy is stable, so columns within a group keep the order the API
        /// gave them. Callers can change the returned list without affecting the cache.
        /// </summary>
        public static List<GoogleAnalyticsColumn> GetCachedDimensions(GoogleDataConnection conn)
        {
            GetCachedColumns(conn);
            var list = responseColumn.items;

            return list
                .FindAll(r => r.attributes.type == COL_TYPE_DIMENSION && r.attributes.status == STATUS_PUBLIC)
                .OrderBy(r => r.attributes.group)
                .ToList();
        }

        /// <summary>
        /// Returns the cached segment list itself, not a copy; the table result is only needed to
        /// force the load.
        /// </summary>
        private static List<GoogleAnalyticsSegment> GetCachedSegments(GoogleDataConnection conn)
        {
            DataTable dt = GetCachedSegmentsTable(conn);
            var list = responseSegment.items;

            return list;
        }

        /// <summary>
        /// Linear search over the public metrics by exact id, returning null when the id is absent
        /// or not public. Ids are compared as given, so a UA name such as ga:sessions only matches
        /// GA4 metadata after conversion with ConvertUAToGa4.
        /// </summary>
        public static GoogleAnalyticsColumn LookupMetrics(GoogleDataConnection conn, string id)
        {
            return GetCachedMetrics(conn).FirstOrDefault(r => r.id == id);
        }
        public static GoogleAnalyticsColumn LookupDimensions(GoogleDataConnection conn, string id)
        {
            return GetCachedDimensions(conn).FirstOrDefault(r => r.id == id);
        }
        /// <summary>
        /// Same as GetCachedDimensions, but for METRIC columns.
        /// </summary>
        public static List<GoogleAnalyticsColumn> GetCachedMetrics(GoogleDataConnection conn)
        {
            GetCachedColumns(conn);
            var list = responseColumn.items;

            return list
                .FindAll(r => r.attributes.type == COL_TYPE_METRIC && r.attributes.status == STATUS_PUBLIC)
                .OrderBy(r => r.attributes.group)
                .ToList();
        }

        /// <summary>
        /// Returns public columns of every type, optionally limited to the ids in a comma-separated
        /// list; a null or empty list applies no id filter. FindAll builds a new list, so the cache
        /// is not altered.
        /// </summary>
        private static List<GoogleAnalyticsColumn> DownloadAvailableColumns(GoogleDataConnection conn, string availableCols = null)
        {
            // Called for its side effect of filling responseColumn.
            DataTable dt = GetCachedColumns(conn);
            Dictionary<string, string> availColumnsDic = null;

            if (!string.IsNullOrEmpty(availableCols))
            {
                // Distinct runs before ToDictionary because a repeated id would otherwise throw.
                // Example: "a,b,,a" gives the keys a and b, and the empty entry is dropped.
                availColumnsDic = availableCols.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToDictionary(r => r, r => r);
            }

            var list = responseColumn.items;

            var filteredItems = list
                .FindAll(r => r.attributes.status == STATUS_PUBLIC && (availColumnsDic == null || availColumnsDic.ContainsKey(r.id)));

            return filteredItems;
        }


        /// <summary>
        /// Segments come from the management API and are paged through downloadJson, so
        /// jsonSegments ends up holding the JSON of the last page read.
        /// </summary>
        private static DataTable downloadSegments(GoogleDataConnection conn)
        {
            return downloadJson(conn, RESOURCE_MANAGEMENT_SEGMENTS, JSON_PATH_COLUMNS, out jsonSegments);
        }

        /// <summary>
        /// Chooses which GA4 property to read metadata for, based on conn.DefaultProfileId. A plain
        /// id list such as "123, 456" uses its first entry, 123, and if that request throws, it
        /// retries with ~all. An empty value, or one containing = (a key=value filter) or UA, goes
        /// straight to ~all. For UA connections the chosen profile id has no effect, because the UA
        /// branch of the overload does not use it.
        /// </summary>
        private static DataTable downloadColumns(GoogleDataConnection conn)
        {
            string profileId = "~all";

            if (!string.IsNullOrEmpty(conn.DefaultProfileId))
            {
                if (!conn.DefaultProfileId.Contains("="))
                {
                    if (!conn.DefaultProfileId.Contains("UA"))
                    {
                        profileId = conn.DefaultProfileId;

                        if (profileId.Contains(","))
                        {
                            profileId = profileId.Split(',')[0].Trim();
                        }

                        try
                        {
                            return downloadColumns(conn, profileId);
                        }
                        catch (Exception)
                        {
                            return downloadColumns(conn, "~all");
                        }
                    }
                }
            }

            return downloadColumns(conn, profileId);
        }

        /// <summary>
        /// GA4 metadata arrives as separate dimensions and metrics arrays, and each array is read
        /// into its own table. Both are rewritten into one UA-shaped items document, so the cache,
        /// filters and trees see the same structure for both property types.
        /// </summary>
        private static DataTable downloadColumns(GoogleDataConnection conn, string profileId)
        {
            if (conn.IsGa4)
            {
                string rawJson = GoogleDataRestHelper.GetData(GetRequestGA4Url(string.Format(RESOURCE_META_COLUMNS_GA4, profileId)), conn);
                DataTable dtRaw = JsonHelper.GetJsonDataTableFromString(rawJson, new JsonFilterInfo(JSON_PATH_COLUMNS_GA4_DIMS) { IncludeParentColumns = true });
                DataTable dtRawMetrics = JsonHelper.GetJsonDataTableFromString(rawJson, new JsonFilterInfo(JSON_PATH_COLUMNS_GA4_METRICS) { IncludeParentColumns = true });

                // jsonColumns is set to the merged JSON, not the raw GA4 body, because
                // GetCachedColumns deserializes it as GoogleColumnResponse.
                jsonColumns = mergeGa4DimMetricsJson(dtRaw, dtRawMetrics);
                DataTable dtMerged = JsonHelper.GetJsonDataTableFromString(jsonColumns, new JsonFilterInfo(JSON_PATH_COLUMNS) { IncludeParentColumns = true });
                return dtMerged;
            }

            // UA metadata is already in items form and needs no merge.
            return downloadJson(conn, RESOURCE_META_COLUMNS, JSON_PATH_COLUMNS, out jsonColumns);
        }

        /// <summary>
        /// Column names of the flattened UA profiles table, read by ParseProfilesUA and
        /// GetProfilesFiltered.
        /// </summary>
        public const string lblUserName = "P_username";
        public const string lblAcctId = "accountId";
        public const string lblWebPropertyId = "webPropertyId";
        public const string lblInternalWebPropertyId = "internalWebPropertyId";
        public const string lblId = "id";
        public const string lblName = "name";
        public const string lblWebsiteUrl = "websiteUrl";

        /// <summary>
        /// GA4 account fields as they appear in each flattened property-summary row, carried over
        /// from the parent account summary.
        /// </summary>
        public const string lblAcctIdGa4 = "p_accountSummaries_account";
        public const string lblUserNameGa4 = "p_accountSummaries_displayName";

        public const string lblWebPropertyIdGa4 = "property";
        public const string lblDisplayNameGa4 = "displayName";


        /// <summary>
        /// Keys of profile filter strings and of the dictionary built by ParseProfileFilterIds;
        /// entries under trackers are compared with web property ids.
        /// </summary>
        public const string ACCOUNTS_PROP = "accounts";
        public const string TRACKERS_PROP = "trackers";
        public const string PROFILES_PROP = "profiles";
        /// <summary>
        /// Prefix marking a value as a regular expression instead of a comma list of ids. It
        /// applies to the whole value, so a regex: value is never split on commas.
        /// </summary>
        public const string REGEX_IND = "regex:";

        /// <summary>
        /// Downloads a resource and every following page into one DataTable. URLs starting with
        /// http are used as given, which lets GA4 admin URLs pass through; anything else is
        /// resolved by conn.GetApiUrl. The first page's table defines the schema, and rows of later
        /// pages are imported into it. rawJson is overwritten on each page, so it ends as the body
        /// of the last page.
        /// </summary>
        private static DataTable downloadJson(GoogleDataConnection conn, string resource, string jsonPath, out string rawJson)
        {
            string requestUrl;

            if (resource.StartsWith("http"))
            {
                requestUrl = resource;
            }
            else
            {
                requestUrl = conn.GetApiUrl(resource);
            }

            // The unpaged base URL is kept so each page token is appended to it rather than to the
            // previous page's URL.
            string resources = requestUrl;

            DataTable dt = null;

            int cntPage = 0;

            while (true)
            {
                rawJson = GoogleDataRestHelper.GetData(requestUrl, conn);

                DataTable dtCurPage = JsonHelper.GetJsonDataTableFromString(rawJson, new JsonFilterInfo(jsonPath) { IncludeParentColumns = true });

                if (cntPage == 0)
                {
                    dt = dtCurPage;
                }
                else
                {

                    foreach (DataRow row in dtCurPage.Rows)
                    {
                        dt.ImportRow(row);
                    }
                }

                // Paging stops on an empty page, when the page has no nextLink column, or when the
                // first row's nextLink is null.
                if (dtCurPage.Rows.Count <= 0) break;

                if (!dtCurPage.Columns.Contains("nextLink")) break;
                if (DataHelper.IsNull(dtCurPage.Rows[0]["nextLink"])) break;

                // The first row's nextLink value is sent as pageToken. Example: the GA4 account
                // summaries resource already ends in ?pageSize=200, so the next request is that
                // URL plus &pageToken= and the token; a base URL without a query gets ?pageToken=
                // instead.
                if (resources.Contains("?"))
                {
                    requestUrl = resources + "&pageToken=" + dtCurPage.Rows[0]["nextLink"];
                }
                else
                {
                    requestUrl = resources + "?pageToken=" + dtCurPage.Rows[0]["nextLink"];
                }

                cntPage++;
            }

            return dt;
        }

        /// <summary>
        /// Builds {"items": [...]} from the GA4 dimension and metric tables, dimensions first. Both
        /// append calls share the same counter, so the comma rule also covers the boundary between
        /// the last dimension and the first metric.
        /// </summary>
        private static string mergeGa4DimMetricsJson(DataTable dtRaw, DataTable dtRawMetrics)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder colJsonSB = sb.AppendLine("{");
            StringBuilder sbAppendLine = sb.AppendLine(@"""items"": [");
            int counter = 0;

            appendDimMetricJson(ref counter, sb, dtRaw, COL_TYPE_DIMENSION);
            appendDimMetricJson(ref counter, sb, dtRawMetrics, COL_TYPE_METRIC);

            sb.AppendLine("]");


            StringBuilder stringBuilder = sb.AppendLine(" }");


            return sb.ToString();
        }

        /// <summary>
        /// Writes one item per row and puts a comma before every item except the first one written.
        /// Example: with 2 dimensions and 1 metric, counter is 0, 1 and 2 before each item, so
        /// items two and three get a leading comma. The rows must have apiName, category, uiName
        /// and description columns, or the DataRow indexer throws.
        /// </summary>
        private static void appendDimMetricJson(ref int counter, StringBuilder sb, DataTable dtRaw, string type = "DIMENSION")
        {
            foreach (DataRow row in dtRaw.Rows)
            {
                if (counter > 0)
                {
                    StringBuilder stringBuilder = sb.Append(",");
                }
                counter++;

                // Maps apiName to id and category to attributes.group, and copies uiName and
                // description. The type comes from the argument, and status is always PUBLIC.
                // Every value passes through escapeForJson before it is placed inside the quoted
                // JSON strings.
                sb.AppendLine(@"{ ""dimensionExpression"": null, ""id"": """ + escapeForJson(row["apiName"].ToString())
                    + @""", ""attributes"": { ""type"": """ + type + @""", ""group"": """ + escapeForJson(row["category"].ToString())
                    + @""", ""status"": ""PUBLIC"" }, ""uiName"": """ + escapeForJson(row["uiName"].ToString())
                    + @""", ""description"": """ + escapeForJson(row["description"].ToString()) + @""" }");
            }
        }

        /// <summary>
        /// Returns an empty string for null; otherwise it delegates the value's text to
        /// JsonHelper.EscapeForJson.
        /// </summary>
        private static string escapeForJson(object j)
        {
            if (j == null) return "";

            return JsonHelper.EscapeForJson(j.ToString());
        }

        /// <summary>
        /// Tree of dimensions only, without prefixes; selectedCols decides which nodes start
        /// checked.
        /// </summary>
        public static List<TreeNodeInfo> GetHirarchyForDimension(GoogleDataConnection conn, string selectedCols)
        {
            return GetHirarchyForColumns(conn, selectedCols, COL_TYPE_DIMENSION, null, false);
        }

        public static List<TreeNodeInfo> GetHirarchyForMetric(GoogleDataConnection conn, string selectedCols)
        {
            return GetHirarchyForColumns(conn, selectedCols, COL_TYPE_METRIC, null, false);
        }

        /// <summary>
        /// Map from UA names to GA4 names, built from GA4_API_TO_DIMS_METRICS_CONVERT_MAP on the
        /// first conversion and kept for the rest of the process.
        /// </summary>
        static Dictionary<string, string> GA4VarMap;
        /// <summary>
        /// Translates one UA column name into its GA4 name. null, connections of type UA_ALL, and
        /// names that do not start with ga: (checked on the lower-cased text) come back unchanged,
        /// so GA4 names pass through. Example: ga:sessions becomes sessions and ga:pagePath becomes
        /// pagePathPlusQueryString. A ga: name missing from the map throws when throwErr is true
        /// and is otherwise returned as given.
        /// </summary>
        public static string ConvertUAToGa4(string s, GoogleAnalyticsPropertyType propType, bool throwErr = true)
        {
            //See Official Mapping https://developers.google.com/analytics/devguides/migration/api/reporting-ua-ga4#full_list
            if (s == null) return s;
            if (propType == GoogleAnalyticsPropertyType.UA_ALL) return s;
            if (!s.ToLowerInvariant().StartsWith("ga:")) return s; //It is not UA

            if (GA4VarMap == null)
            {
                LoadGa4VarMap();
            }

            if (!DataHelper.ContainsKeyCI(GA4VarMap, s))
            {
                if (throwErr) throw new Exception("No equivalent GA4 parameter found for old UA param " + s + ". Check manually at https://developers.google.com/analytics/devguides/migration/api/reporting-ua-ga4#full_list");

                return s;
            }

            return DataHelper.GetCI(GA4VarMap, s);

        }

        /// <summary>
        /// Splits the table on CRLF and each line on tabs, then adds each UA name to GA4 name pair
        /// through DataHelper.AddCI. Several UA names share one GA4 name, for example ga:hits and
        /// ga:totalEvents both give eventCount; this is allowed because the map is keyed by the UA
        /// name.
        /// </summary>
        private static void LoadGa4VarMap()
        {
            GA4VarMap = new Dictionary<string, string>();

            foreach (string line in GA4_API_TO_DIMS_METRICS_CONVERT_MAP.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] cols = line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string type = cols[0];
                string name = cols[1];
                string uaName = cols[2];
                string ga4Name = cols[3];

                DataHelper.AddCI(GA4VarMap, uaName, ga4Name); //Will maintains record order (Even though duplicate key present)
            }
        }

        /// <summary>
        /// Splits a comma list, then trims, converts and deduplicates its entries. Duplicates can
        /// come from the input or from the mapping: "ga:hits, ga:totalEvents, ga:hits" on a GA4
        /// connection yields only eventCount. Conversion uses the default throwErr, so an unmapped
        /// ga: name throws here. Null or empty input gives an empty array.
        /// </summary>
        public static string[] GetDimMetricsConverted(string selectedCols, GoogleAnalyticsPropertyType type)
        {
            if (string.IsNullOrEmpty(selectedCols)) return new string[0];

            return selectedCols.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => ConvertUAToGa4(p.Trim(), type)).Distinct().ToArray();
        }
        /// <summary>
        /// Builds a two-level selection tree: one folder per column group, in order of first
        /// appearance, each holding that group's columns keyed by id. type selects dimensions or
        /// metrics; any other value selects all public columns, narrowed by availableCols. A node
        /// starts checked when its id is in selectedCols after UA-to-GA4 conversion for the
        /// connection's property type.
        /// </summary>
        public static List<TreeNodeInfo> GetHirarchyForColumns(GoogleDataConnection conn, string selectedCols, string type = null, string availableCols = null, bool addprefix = false)
        {
            // With addprefix set, the dim: and met: markers and every other colon are removed from
            // the saved selection before matching.
            if (addprefix)
            {
                selectedCols = selectedCols.Replace("dim:", "").Replace("met:", "").Replace(":", "");
            }

            var selectedColFilter = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(selectedCols))
            {
                // Converting here lets a selection saved with UA names still check the matching
                // GA4 nodes; an unmapped ga: name throws. Distinct inside GetDimMetricsConverted
                // keeps ToDictionary from hitting a duplicate key.
                selectedColFilter = GetDimMetricsConverted(selectedCols, conn.PropertyType)
                  .ToDictionary(r => r, r => r);
            }

            List<TreeNodeInfo> mainNode = new List<TreeNodeInfo>();
            List<GoogleAnalyticsColumn> columns;

            if (type == COL_TYPE_DIMENSION)
            {
                columns = GetCachedDimensions(conn);
            }
            else if (type == COL_TYPE_METRIC)
            {
                columns = GetCachedMetrics(conn);
            }
            else
            {
                columns = DownloadAvailableColumns(conn, availableCols);
            }

            // Affects display text only. When asked, it adds dim: or met: by comparing
            // attributes.type with the GaColumnType names, and the node Key always stays the bare
            // id.
            Func<bool, string, string, string> getColName = (addPrefix, colGrp, colName) =>
            {
                if (addPrefix)
                {
                    if (colGrp == GaColumnType.DIMENSION.ToString())
                    {
                        return "dim:" + colName;
                    }
                    else if (colGrp == GaColumnType.METRIC.ToString())
                    {
                        return "met:" + colName;
                    }

                    return colName;
                }
                else
                {
                    return colName;
                }
            };

            // Folder nodes hide their check boxes, so only columns can be selected. FindAll scans
            // the full column list once for each group.
            foreach (string grpName in columns.Select(r => r.attributes.group).Distinct())
            {
                var treeNode = new TreeNodeInfo() { Text = grpName, IsFolderNode = true, HideCheckBox = true };

                List<TreeNodeInfo> treeNodes = columns
                    .FindAll(r => r.attributes.group == grpName)
                    .Select(r => { var c = new TreeNodeInfo() { Text = getColName(addprefix, r.attributes.type, r.id), Key = r.id }; if (selectedColFilter.ContainsKey(c.Key.ToString())) c.IsChecked = true; return c; })
                    .ToList();

                treeNode.Children.AddRange(treeNodes);

                mainNode.Add(treeNode);
            }

            return mainNode;
        }

        /// <summary>
        /// Builds one folder per segment type, each holding one node per segment keyed by segment
        /// id. The segments come from the process-wide cache.
        /// </summary>
        public static List<TreeNodeInfo> GetHirarchyForSegments(GoogleDataConnection conn, string selectedSegment)
        {
            if (selectedSegment == null) selectedSegment = string.Empty;

            selectedSegment = selectedSegment.Trim();

            List<TreeNodeInfo> mainNode = new List<TreeNodeInfo>();
            List<GoogleAnalyticsSegment> items = GetCachedSegments(conn);

            foreach (string grpName in items.Select(r => r.type).Distinct())
            {
                var treeNode = new TreeNodeInfo() { Text = grpName, IsFolderNode = true, HideCheckBox = true };

                List<TreeNodeInfo> treeNodes = items
                    .FindAll(r => r.type == grpName)
                    .Select(r => new TreeNodeInfo() { Text = r.name, Key = r.id })
                    .ToList();

                treeNode.Children.AddRange(treeNodes);

                mainNode.Add(treeNode);
            }

            return mainNode;
        }

        /// <summary>
        /// Builds the account, property and profile tree used to pick what to query, and marks the
        /// current filter in it. Three placeholder nodes keyed ~all come first, with the profile
        /// placeholder added only for UA. When the first entry of a filter level starts with
        /// regex:, that level's placeholder takes the pattern as its key and is checked, and no
        /// real node of that level is checked by id. Otherwise each real node whose id appears in
        /// the filter list is checked.
        /// </summary>
        public static List<TreeNodeInfo> GetHirarchyForProfile(GoogleDataConnection conn, string selectedProfileId)
        {
            List<Account> accounts = ParseProfiles(GetProfiles(conn), conn.PropertyType);

            List<TreeNodeInfo> mainNode = new List<TreeNodeInfo>();
            Dictionary<string, List<string>> vals = ParseProfileFilterIds(selectedProfileId, conn);

            List<string> accIds = vals[ACCOUNTS_PROP];
            List<string> webPropIds = vals[TRACKERS_PROP];
            // Stays null for GA4, where ParseProfileFilterIds creates no profiles key; every use
            // below is guarded by !conn.IsGa4.
            List<string> profileIds = null;

            if (!conn.IsGa4)
            {
                profileIds = vals[PROFILES_PROP];
            }

            bool usePattern = false;
            bool usePattern2 = false;
            bool usePattern3 = false;

            var defaultAccount = new TreeNodeInfo() { Text = "< ALL ACCOUNTS >", Key = "~all", IsFolderNode = false, Icon = "user.png" };
            var defaultTracker = new TreeNodeInfo() { Text = "< ALL PROPERTIES >", Key = "~all", IsFolderNode = false, Icon = "user.png" };
            var defaultProfile = new TreeNodeInfo() { Text = "< ALL PROFILES >", Key = "~all", IsFolderNode = false, Icon = "user.png" };
            mainNode.Add(defaultAccount);
            mainNode.Add(defaultTracker);
            if (!conn.IsGa4)
            {
                mainNode.Add(defaultProfile);
            }

            if (accIds.Count > 0)
            {
                if (accIds[0].StartsWith(REGEX_IND))
                {
                    defaultAccount.Key = accIds[0];
                    usePattern = true;
                    defaultAccount.IsChecked = true;
                }
            }

            if (webPropIds.Count > 0)
            {
                if (webPropIds[0].StartsWith(REGEX_IND))
                {
                    defaultTracker.Key = webPropIds[0];
                    usePattern2 = true;
                    defaultTracker.IsChecked = true;
                }
            }

            if (!conn.IsGa4)
            {
                if (profileIds.Count > 0)
                {
                    if (profileIds[0].StartsWith(REGEX_IND))
                    {
                        defaultProfile.Key = profileIds[0];
                        usePattern3 = true;
                        defaultProfile.IsChecked = true;
                    }
                }
            }

            foreach (Account account in accounts)
            {
                // Account nodes show the name and the id and are keyed by accountId, which for GA4
                // is the shortened id produced by ParseProfilesGA4.
                TreeNodeInfo accountNode = new TreeNodeInfo() { Text = account.username + " (ID:" + account.accountId + ")", Key = account.accountId, IsFolderNode = true };
                mainNode.Add(accountNode);

                if (!usePattern)
                {
                    if (accIds.Contains(account.accountId))
                    {
                        accountNode.IsChecked = true;
                    }
                }

                foreach (WebProperty prop in account.WebPropertyList)
                {
                    // The URL part of the label is left out when the property has no websiteUrl,
                    // which is always the case for GA4 properties built by ParseProfilesGA4.
                    string url = " (" + prop.websiteUrl + ")";
                    if (string.IsNullOrEmpty(prop.websiteUrl))
                    {
                        url = "";
                    }

                    TreeNodeInfo webPropNode;

                    // Keyed by internalWebPropertyId, which is the value tracker filter ids are
                    // compared with. GA4 properties are leaf nodes, while UA properties are
                    // folders that hold their profiles. For GA4, webPropertyId holds the display
                    // name, so the label shows the name and then the key.
                    TreeNodeInfo txNodeInfo = new TreeNodeInfo
                    {
                        Text = prop.webPropertyId + url + " (" + prop.internalWebPropertyId + ")",
                        Key = prop.internalWebPropertyId,
                        IsFolderNode = !conn.IsGa4
                    };
                    webPropNode = txNodeInfo;
                    if (conn.IsGa4)
                    {
                        webPropNode.Icon = "chart_pie.png";
                    }

                    TreeNodeInfo webPropNode2 = accountNode.AddChildNode(webPropNode);

                    if (!usePattern2)
                    {
                        if (webPropIds.Contains(prop.internalWebPropertyId))
                        {
                            webPropNode.IsChecked = true;
                        }
                    }

                    if (!conn.IsGa4)
                    {
                        foreach (WebProfile profile in prop.WebProfileList)
                        {
                            TreeNodeInfo profileInfo = new TreeNodeInfo() { Text = profile.name + " (ID:" + profile.id + ")", Key = profile.id, Icon = "chart_pie.png" };
                            TreeNodeInfo profileInfo2 = webPropNode.AddChildNode(profileInfo);

                            if (!usePattern3)
                            {
                                if (profileIds.Contains(profile.id))
                                {
                                    profileInfo.IsChecked = true;
                                }
                            }

                        }
                    }
                }
            }

            return mainNode;
        }

        /// <summary>
        /// Any property type other than GA4 is parsed with the UA row layout.
        /// </summary>
        private static List<Account> ParseProfiles(DataTable dt, GoogleAnalyticsPropertyType type)
        {
            if (type == GoogleAnalyticsPropertyType.GA4) return ParseProfilesGA4(dt);
            else return ParseProfilesUA(dt);
        }

        /// <summary>
        /// Turns flattened account-summary rows, one row per property, into Account objects.
        /// Accounts are keyed by the full account value from the row, but accountId holds only the
        /// last part, as returned by FileSpecs.GetLastPart. Properties are deduplicated by their
        /// shortened key. Each property gets one WebProfile with the same id and name, so code
        /// written for UA profiles also works on GA4 properties.
        /// </summary>
        private static List<Account> ParseProfilesGA4(DataTable dt)
        {
            Dictionary<string, Account> accounts = new Dictionary<string, Account>();
            Dictionary<string, WebProperty> webprops = new Dictionary<string, WebProperty>();

            foreach (DataRow node in dt.Rows)
            {
                // The first row seen for an account supplies its display name.
                string acctId = node[lblAcctIdGa4].ToString();

                if (!accounts.ContainsKey(acctId))
                {
                    accounts.Add(acctId, new Account()
                    {
                        accountId = FileSpecs.GetLastPart(acctId),
                        username = node[lblUserNameGa4].ToString()
                    });
                }
            }

            foreach (var acct in accounts)
            {
                Account account = acct.Value;

                // SelectSafe takes a DataTable filter expression, and the full account value is
                // quoted into it to pick that account's rows.
                DataRow[] webProperties = DataHelper.SelectSafe(dt, lblAcctIdGa4 + " = '" + acct.Key + "'", null);

                foreach (DataRow webProperty in webProperties)
                {
                    string key = FileSpecs.GetLastPart(webProperty["property"].ToString()); //GA4 webprop id is 123456789 instead of W-12345678

                    if (account.WebPropertyList.Find(r => r.internalWebPropertyId == key) == null)
                    {
                        string webPropertyId = webProperty[lblDisplayNameGa4].ToString();
                        WebProperty p = new WebProperty()
                        {
                            internalWebPropertyId = key,
                            webPropertyId = webPropertyId,
                            displayName = webPropertyId,
                        };

                        account.WebPropertyList.Add(p);

                        //GA4 doesnt come with profile in response so treat internalWebPropertyId as profile
                        WebProfile profile = new WebProfile()
                        {
                            id = key,
                            name = webPropertyId,
                        };
                        p.WebProfileList.Add(profile);
                    }
                }
            }

            return accounts.Values.ToList();
        }

        /// <summary>
        /// Each row of the UA profiles listing carries its account, web property and profile
        /// columns. Rows are grouped first by accountId, then within each account by webPropertyId.
        /// Each new property collects, as its profiles, every row with the same
        /// internalWebPropertyId. The first row seen for an account supplies its username.
        /// </summary>
        private static List<Account> ParseProfilesUA(DataTable dt)
        {
            Dictionary<string, Account> accounts = new Dictionary<string, Account>();

            foreach (DataRow node in dt.Rows)
            {
                string acctId = node[lblAcctId].ToString();

                if (!accounts.ContainsKey(acctId))
                {

                    accounts.Add(acctId, new Account()
                    {
                        accountId = acctId,
                        username = node[lblUserName].ToString(),
                    });

                }
            }

            foreach (var accItem in accounts)
            {
                Account account = accItem.Value;

                DataRow[] webProperties = dt.Select($"{lblAcctId} = '{ accItem.Key }'");

                foreach (DataRow webProperty in webProperties)
                {
                    string webPropertyId = webProperty[lblWebPropertyId].ToString();
                    string internalWebPropertyId = webProperty[lblInternalWebPropertyId].ToString();
                    string websiteUrl = webProperty[lblWebsiteUrl].ToString();

                    // A property met again in a later row is skipped, because the
                    // internalWebPropertyId select below already gathered all its profiles the
                    // first time.
                    if (account.WebPropertyList.Find(r => r.webPropertyId == webPropertyId) == null)
                    {
                        WebProperty p = new WebProperty()
                        {
                            internalWebPropertyId = internalWebPropertyId,
                            webPropertyId = webPropertyId,
                            websiteUrl = websiteUrl,
                        };

                        account.WebPropertyList.Add(p);

                        DataRow[] profiles = dt.Select($"{lblInternalWebPropertyId} = '{p.internalWebPropertyId}'");
                        foreach (DataRow profile in profiles)
                        {
                            string profileId = profile[lblId].ToString();
                            string profileName = profile[lblName].ToString();
                            WebProfile profile2 = new WebProfile()
                            {
                                id = profileId,
                                name = profileName

                            };

                            p.WebProfileList.Add(profile2);
                        }
                    }

                }
            }

            return accounts.Values.ToList();
        }

        /// <summary>
        /// Deserializes a UA data response into GoogleDataResponse, with no further change to the
        /// data.
        /// </summary>
        public static GoogleDataResponse GetDataTableWithTransform(string data)
        {
            return JsonHelper.DeserializeFromString<GoogleDataResponse>(data);
        }

        /// <summary>
        /// Downloads the full account listing used by both the tree and GetProfilesFiltered. GA4
        /// reads account summaries from the admin API by absolute URL, and UA reads every profile
        /// of every account from the management API; downloadJson pages through both.
        /// </summary>
        public static DataTable GetProfiles(GoogleDataConnection conn)
        {
            string ignore = string.Empty;

            if (conn.IsGa4)
            {
                return downloadJson(conn, getApiConvertedUrl(RESOURCE_ALL_PROFILES_GA4), JSON_PATH_COLUMNS_GA4, out ignore);
            }
            else
            {
                return downloadJson(conn, RESOURCE_ALL_PROFILES, JSON_PATH_COLUMNS, out ignore);
            }
        }
        /// <summary>
        /// Prefixes a path with the GA4 admin API base, giving an absolute URL that downloadJson
        /// uses as it is.
        /// </summary>
        private static string getApiConvertedUrl(string url)
        {
            return "https://analyticsadmin.googleapis.com/v1beta" + url;
        }
        /// <summary>
        /// Prefixes a path with the GA4 data API base; in this class it is used for metadata
        /// requests.
        /// </summary>
        private static string GetRequestGA4Url(string url)
        {
            return "https://analyticsdata.googleapis.com/v1beta" + url;
        }

        //GA4 Filter support via ; or new line and multiple filter value (via comma)
        public static Dictionary<string, List<string>> ParseProfileFilterIds(string filter, GoogleDataConnection conn)
        {
            // The result always has accounts and trackers keys, plus profiles for UA, each holding
            // a list that may be empty, so callers can index them without checks. A value without
            // = is taken as the accounts list for UA and as the trackers list for GA4. Example:
            // GA4 "123, 456" becomes trackers=123, 456 and yields trackers [123, 456]. Keys other
            // than these are ignored.
            Dictionary<string, List<string>> vals;

            vals = new Dictionary<string, List<string>>();
            vals.Add(ACCOUNTS_PROP, new List<string>());
            vals.Add(TRACKERS_PROP, new List<string>());

            if (!conn.IsGa4)
            {
                vals.Add(PROFILES_PROP, new List<string>());
            }

            if (string.IsNullOrEmpty(filter))
            {
                return vals;
            }

            if (!filter.Contains("="))
            {
                if (!conn.IsGa4)
                {
                    filter = ACCOUNTS_PROP + "=" + filter;
                }
                else
                {
                    filter = TRACKERS_PROP + "=" + filter;
                }

            }

            Dictionary<string, string> dics = CommonUtil.GetKeyValueLookup(filter, CommonUtil.LOOKUP_VALUE_SEPERATOR, CommonUtil.LOOKUP_NAME_SEPERATOR, true, false, false
                , null, true, false, false, false, false, null);

            // The parsed pairs are then read through DataHelper.ContainsKeyCI and GetCI, one key
            // at a time.
            fillProfIds(vals, dics, ACCOUNTS_PROP);
            fillProfIds(vals, dics, TRACKERS_PROP);

            if (!conn.IsGa4)
            {
                fillProfIds(vals, dics, PROFILES_PROP);
            }

            return vals;
        }

        /// <summary>
        /// Adds the ids for one key. A regex: value is added whole, as a single entry. Any other
        /// value is split on commas, with empty entries dropped and each entry trimmed; "1, 2"
        /// gives [1, 2]. A missing or empty value leaves the list empty.
        /// </summary>
        private static void fillProfIds(Dictionary<string, List<string>> vals, Dictionary<string, string> dics, string key)
        {
            if (DataHelper.ContainsKeyCI(dics, key))
            {
                string val = DataHelper.GetCI(dics, key);

                if (!string.IsNullOrEmpty(val))
                {
                    List<string> profList = vals[key];

                    if (val.StartsWith(REGEX_IND))
                    {
                        profList.Add(val);
                    }
                    else
                    {
                        foreach (string accountFilter in val.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            profList.Add(accountFilter.Trim());
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Resolves a profile filter to the list of profiles to query; profileFilter must not be
        /// null. The values are parsed into account, tracker and profile criteria. In two shortcut
        /// cases the ids are returned without any API call; otherwise the full account listing is
        /// downloaded and each profile is kept when any of the given criteria matches it.
        /// </summary>
        public static List<GaProfileInfo> GetProfilesFiltered(GoogleDataConnection conn, string profileFilter)
        {
            List<GaProfileInfo> output = new List<GaProfileInfo>();

            bool isGA4 = conn != null && conn.IsGa4;
            string filter = profileFilter;

            // A bare value is an account list for UA and a tracker list for GA4.
            if (!isGA4)
            {
                if (!profileFilter.Contains("="))
                {
                    filter = ACCOUNTS_PROP + "=" + profileFilter;
                }
            }

            if (isGA4)
            {
                if (!profileFilter.Contains("="))
                {
                    filter = TRACKERS_PROP + "=" + profileFilter;
                }
            }

            // For GA4, an explicit accounts= key is renamed to trackers=, so GA4 filtering always
            // works on properties. Example: GA4 accounts=123 becomes trackers=123.
            if (isGA4)
            {
                filter = filter.Replace(ACCOUNTS_PROP + "=", TRACKERS_PROP + "=");
            }

            // Parsed with CommonUtil.GetConnectionStringLookup, unlike ParseProfileFilterIds,
            // which uses GetKeyValueLookup.
            Dictionary<string, string> vals = CommonUtil.GetConnectionStringLookup(filter);

            string accounNameOrId = "";
            string tracker1NameOrId = "";
            string profNameOrId = "";

            List<string> accounNameOrIdWithType = new List<string>();
            string accountPattern = "";

            List<string> tracker1NameOrIdWithType = new List<string>();
            string trackerPattern = "";

            List<string> profNameOrIdWithType = new List<string>();
            string profilePattern = "";

            // For each level, a regex: value becomes a pattern, with the prefix removed, that is
            // tested against names. Any other value becomes a comma list of ids that are compared
            // exactly as split, without trimming.
            if (DataHelper.ContainsKeyCI(vals, ACCOUNTS_PROP))
            {
                accounNameOrId = DataHelper.GetCI(vals, ACCOUNTS_PROP);

                string items = accounNameOrId.Trim();

                if (accounNameOrId.StartsWith(REGEX_IND))
                {
                    accountPattern = accounNameOrId.Replace(REGEX_IND, "");
                }
                else
                {
                    accounNameOrIdWithType = accounNameOrId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                }
            }

            if (DataHelper.ContainsKeyCI(vals, TRACKERS_PROP))
            {
                tracker1NameOrId = DataHelper.GetCI(vals, TRACKERS_PROP);

                string items = tracker1NameOrId.Trim();

                if (tracker1NameOrId.StartsWith(REGEX_IND))
                {
                    trackerPattern = tracker1NameOrId.Replace(REGEX_IND, "");
                }
                else
                {
                    tracker1NameOrIdWithType = tracker1NameOrId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                }
            }

            if (DataHelper.ContainsKeyCI(vals, PROFILES_PROP))
            {
                profNameOrId = DataHelper.GetCI(vals, PROFILES_PROP);
                profNameOrId = profNameOrId.Trim();

                if (profNameOrId.StartsWith(REGEX_IND))
                {
                    profilePattern = profNameOrId.Replace(REGEX_IND, "");
                }
                else
                {
                    profNameOrIdWithType = profNameOrId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                }
            }

            // UA shortcut: only a profiles id list was given, so those ids are returned as they
            // are; a UA filter with no usable keys also lands here and returns an empty list. GA4
            // shortcut: a trackers id list without a pattern, where each id serves as both tracker
            // and profile. Example: the GA4 filter 123456 gives one entry whose TrackerId and
            // ProfileId are both 123456.
            bool useProfileList = !isGA4 && string.IsNullOrEmpty(accounNameOrId) && string.IsNullOrEmpty(tracker1NameOrId) && string.IsNullOrEmpty(profilePattern);
            bool useTrackerList = isGA4 && string.IsNullOrEmpty(accounNameOrId) && string.IsNullOrEmpty(trackerPattern);

            if (useProfileList)
            {
                if (profNameOrIdWithType.Count <= 0)
                {
                    return new List<GaProfileInfo>();
                }

                foreach (var item in profNameOrIdWithType)
                {
                    output.Add(new GaProfileInfo() { ProfileId = item.Trim() });
                }

                return output;
            }

            if (useTrackerList)
            {
                if (tracker1NameOrIdWithType.Count <= 0)
                {
                    return new List<GaProfileInfo>();
                }

                foreach (var item in tracker1NameOrIdWithType)
                {
                    output.Add(new GaProfileInfo() { TrackerId = item.Trim(), ProfileId = item.Trim() });
                }

                return output;
            }

            // The remaining cases involve a regex or a UA account or tracker criterion, so the
            // whole account listing is downloaded and each row is tested.
            DataTable dt = GetProfiles(conn);

            foreach (DataRow row in dt.Rows)
            {
                if (!string.IsNullOrEmpty(profNameOrId) || !string.IsNullOrEmpty(tracker1NameOrId) || !string.IsNullOrEmpty(accounNameOrId))
                {
                    bool ga4 = conn.IsGa4;

                    // GA4 rows have no profile level, so the profile name and id repeat the
                    // property's display name and shortened id.
                    string accountName = ga4 ? row[lblUserNameGa4].ToString() : row[lblUserName].ToString();
                    string trackerName = ga4 ? row[lblDisplayNameGa4].ToString() : row[lblWebPropertyId].ToString();
                    string profileName = ga4 ? trackerName : row[lblName].ToString();

                    string accountId = ga4 ? FileSpecs.GetLastPart(row[lblAcctIdGa4].ToString()) : row[lblAcctId].ToString();
                    string trackerId = ga4 ? FileSpecs.GetLastPart(row["property"].ToString()) : row[lblInternalWebPropertyId].ToString();

                    string profileId = ga4 ? trackerId : row[lblId].ToString();

                    // Criteria are combined with OR: a row is kept when any given level matches,
                    // either by its id list or by RegxHelper.IsMatchCaseInsensetive on the name.
                    bool matched = false;

                    if (!string.IsNullOrEmpty(accounNameOrId))
                    {
                        if (accounNameOrIdWithType.Count > 0)
                        {
                            if (accounNameOrIdWithType.Contains(accountId))
                            {
                                matched = true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(accountPattern) && RegxHelper.IsMatchCaseInsensetive(accountName, accountPattern))
                        {
                            matched = true;
                        }
                    }

                    if (!string.IsNullOrEmpty(tracker1NameOrId))
                    {
                        if (tracker1NameOrIdWithType.Count > 0)
                        {
                            if (tracker1NameOrIdWithType.Contains(trackerId))
                            {
                                matched = true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(trackerPattern))
                        {
                            if (RegxHelper.IsMatchCaseInsensetive(trackerName, trackerPattern))
                            {
                                matched = true;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(profNameOrId))
                    {
                        if (profNameOrIdWithType.Count > 0)
                        {
                            if (profNameOrIdWithType.Contains(profileId))
                            {
                                matched = true;
                            }
                        }
                        else if (!string.IsNullOrEmpty(profilePattern) && RegxHelper.IsMatchCaseInsensetive(profileName, profilePattern))
                        {
                            matched = true;
                        }
                    }

                    if (matched)
                    {
                        output.Add(new GaProfileInfo() { ProfileId = profileId, ProfileName = profileName, TrackerId = trackerId, TrackerName = trackerName, AccountId = accountId, AccountName = accountName });
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Fetches one page of data for the first profile matched by request.ProfileId and returns
        /// the typed response; it throws when no profile matches. Other matching profiles are not
        /// queried here, whereas GetDataReader reads each of them.
        /// </summary>
        public static GoogleResponseBase GetDataResponse(GoogleDataConnection conn, GoogleDataRequest request)
        {
            request.PropertyType = conn.PropertyType; //Important we need this to choose right default column name.

            List<GaProfileInfo> profs = GetProfilesFiltered(conn, request.ProfileId);
            if (profs.Count <= 0)
            {
                throw new Exception("There is no web analytics profile assigned with your Google account which matches your filter.");
            }

            var firstProfile = profs.First();

            string requestUrl = GetRequestUrl4(conn, request, firstProfile, null);

            string rawJson = GoogleDataRestHelper.GetData(requestUrl, conn, request);

            GoogleResponseBase response = GetDataResponseFromRaw(requestUrl, rawJson, request);

            if (response.itemsPerPage == 0)
            {
                if (conn.IsGa4)
                {
                    response.itemsPerPage = request.GetMaxResults();
                }
            }


            return response;

        }

        /// <summary>
        /// Chooses the response type from the request URL. A URL containing /data/ga? gives a UA
        /// GoogleDataResponse, one containing :runreport gives a GA4 GoogleDataResponse4, and
        /// anything else gives a GoogleResponseBase. In every case RawData holds the JSON text.
        /// </summary>
        private static GoogleResponseBase GetDataResponseFromRaw(string requestUrl, string data, GoogleDataRequest request)
        {
            if (requestUrl.Contains("/data/ga?"))
            {
                GoogleDataResponse gaResponse = JsonHelper.DeserializeFromString<GoogleDataResponse>(data);
                gaResponse.RawData = data;
                return gaResponse;
            }

            if (requestUrl.Contains(":runreport"))
            {
                GoogleDataResponse4 ga4Response = JsonHelper.DeserializeFromString<GoogleDataResponse4>(data);
                ga4Response.RawData = data;

                // In DirectUrl mode the caller's own body decides paging, so its positive limit
                // and offset are copied into the request for the paging arithmetic in
                // GetDataReader. A body that fails to deserialize leaves the request values as
                // they were.
                if (request.QueryMode == GoogleDataQueryMode.DirectUrl)
                {
                    if (!string.IsNullOrEmpty(request.QueryBody))
                    {
                        //Then find limit & offset from Custom body
                        try
                        {
                            GoogleGa4Body bodyJson = JsonHelper.DeserializeFromString<GoogleGa4Body>(request.QueryBody);

                            if (bodyJson.limit > 0) request.MaxResults = bodyJson.limit;
                            if (bodyJson.offset > 0) request.StartIndex = bodyJson.offset;
                        }
                        catch
                        {
                            //no need to handle catch error
                        }
                    }
                }

                // GA4 reports give rowCount instead of a UA-style total, so rowCount is copied
                // into totalResults; a zero itemsPerPage falls back to the request's page size.
                ga4Response.totalResults = ga4Response.rowCount;

                if (ga4Response.itemsPerPage == 0)
                {
                    ga4Response.itemsPerPage = request.GetMaxResults();
                }

                return ga4Response;
            }

            GoogleResponseBase responseBase = JsonHelper.DeserializeFromString<GoogleResponseBase>(data);

            // UA data and management responses, and profile listings identified by their kind, get
            // the $.items[*] path as FilterPath; other responses keep the FilterPath the
            // deserializer left.
            if (requestUrl.Contains("/data/ga") || requestUrl.Contains("/management/") || (responseBase.kind == "analytics#profiles" || responseBase.kind == "webdataservice#profiles"))
            {
                responseBase.FilterPath = JSON_PATH_COLUMNS;
            }

            responseBase.RawData = data;
            return responseBase;
        }

        /// <summary>
        /// Downloads GA4 metadata for ~all and deserializes it straight into GoogleColumnResponse,
        /// without the dimension and metric merge that downloadColumns applies and without touching
        /// the cache.
        /// </summary>
        public static GoogleColumnResponse GetMetaColumnsResponse(GoogleDataConnection conn)
        {
            string requestUrl = GetRequestGA4Url(string.Format(RESOURCE_META_COLUMNS_GA4, "~all"));
            string rawJson = GoogleDataRestHelper.GetData(requestUrl, conn);
            GoogleColumnResponse response = JsonHelper.DeserializeFromString<GoogleColumnResponse>(rawJson);


            response.RawData = rawJson;
            return response;
        }

        //Rows are streamed per page so paging works without loading everything in memory
        public static IEnumerable<DataRow> GetDataReader(GoogleDataConnection conn, GoogleDataRequest request)
        {
            // Nothing runs until enumeration starts, and each page is fetched only after the rows
            // of the previous page have been consumed. Every matching profile is read in turn. The
            // request is reset for each profile and then mutated (StartIndex, MaxResults from
            // DirectUrl bodies, CurrentTable), so its state follows the page being read.
            bool isGA4 = conn != null && conn.IsGa4;

            List<GaProfileInfo> profs = GetProfilesFiltered(conn, request.ProfileId);

            foreach (GaProfileInfo prof in profs)
            {
                // cntRows and page restart for each profile, so MaxRows limits the rows per
                // profile rather than the total.
                int cntRows = 0;
                int page = 0;
                string nextLink = string.Empty;

                request.Reset();
                request.PropertyType = conn.PropertyType;

                while (true)
                {
                    string curUrl = GetRequestUrl4(conn, request, prof, nextLink);

                    // Logs the first URL requested for each profile.
                    if (cntRows == 0 && request.Logger != null)
                    {
                        request.Logger.FireInfo(string.Format("Call API with Url {0} and MaxResults={1} MaxRows={2}", curUrl, request.MaxResults, request.MaxRows <= 0 ? "" : request.MaxRows.ToString()));
                    }

                    bool hasMoreData = false;

                    long startIndex = 0;
                    long maxResults = 0;

                    string rawJson = GoogleDataRestHelper.GetData(curUrl, conn, request);

                    GoogleResponseBase response = GetDataResponseFromRaw(curUrl, rawJson, request);

                    hasMoreData = response.HasMoreData;

                    // UA data responses report the start index and page size they served in their
                    // query section, while GA4 paging uses the request's own values. Other
                    // response types take startIndex from the response and use the total result
                    // count as the step.
                    if (response is GoogleDataResponse)
                    {
                        GoogleDataResponse gaResponse = (GoogleDataResponse)response;

                        if (isGA4)
                        {
                            startIndex = request.StartIndex;
                            maxResults = request.MaxResults;
                        }
                        else
                        {
                            startIndex = gaResponse.query.startIndex;
                            maxResults = gaResponse.query.maxResults;
                        }

                        // Fills the profile details from the matched profile when the response has
                        // none, so the response carries the profile it was requested for.
                        if (gaResponse.profileInfo == null)
                        {
                            gaResponse.profileInfo = new ProfileInfo()
                            {
                                profileId = prof.ProfileId,
                                accountId = prof.AccountId,
                                profileName = prof.ProfileName,
                                webPropertyId = prof.TrackerId,
                                internalWebPropertyId = prof.ProfileId
                            };
                        }

                    }
                    else
                    {
                        startIndex = response.startIndex;
                        maxResults = response.totalResults; //Actual total results
                    }

                    response.RawData = rawJson;

                    DataTable currentPageData = response.GetDataTable();
                    // Lets consumers see, through the request, the page whose rows are being
                    // yielded.
                    request.CurrentTable = currentPageData;

                    if (page == 0 && request.Logger != null)
                    {
                        request.Logger.FireInfo("Received total rows=" + response.totalResults);
                    }

                    foreach (DataRow row in currentPageData.Rows)
                    {
                        cntRows++;

                        yield return row;

                        // Checked after the yield, so the row that reaches MaxRows is still
                        // returned before the loop stops. Example: with MaxRows 5 and a 10-row
                        // page, rows 1 to 5 are yielded and no further page is requested.
                        if (request.MaxRows > 0 && cntRows >= request.MaxRows)
                        {
                            if (request.Logger != null)
                            {
                                request.Logger.FireInfo("Manuall Break because Reached Max Rows: " + request.MaxRows);
                            }
                            hasMoreData = false;
                            break;
                        }

                        // For GA4, once the rows counted for this profile reach the report's
                        // rowCount, no further page is requested, even if HasMoreData was true.
                        if (isGA4)
                        {
                            if (response.rowCount > 0 && cntRows >= response.rowCount)
                            {
                                hasMoreData = false;
                            }
                        }
                    }

                    if (hasMoreData)
                    {
                        // GA4 pages by offset: the URL stays the same and StartIndex moves forward
                        // by the page size each time, for example by 1000 per page if
                        // GetMaxResults returns 1000.
                        if (isGA4)
                        {
                            if (hasMoreData)
                            {
                                request.StartIndex = request.StartIndex + request.GetMaxResults();
                            }

                        }
                        else
                        {
                            // A start index of zero or less is raised to 1 before the page size is
                            // added; with start 1 and 1000 results per page, the next start is
                            // 1001. The response's nextLink becomes the URL of the next request.
                            if (startIndex <= 0) startIndex = 1; //Bug #14255
                            request.StartIndex = startIndex + maxResults;
                            nextLink = response.nextLink;
                        }


                        page++;

                        response = null;
                    }
                    else
                    {
                        // With no more data, this profile is finished and the outer loop moves on
                        // to the next one.
                        nextLink = null;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the URL for one page. GA4 uses the connection's request URL, or nextLink when one
        /// is given, and replaces any {0} with the profile id, which for GA4 is the property id.
        /// GetDataReader never passes a non-empty nextLink for GA4, so paging there goes through
        /// StartIndex. UA builds its first URL from request.GetUrl with the service URL, the
        /// request URL and the profile id, then follows nextLink as it is.
        /// </summary>
        private static string GetRequestUrl4(GoogleDataConnection conn, GoogleDataRequest request, GaProfileInfo prof, string nextLink = null)
        {
            string requestUrl;

            if (conn.IsGa4)
            {
                if (string.IsNullOrEmpty(nextLink))
                    requestUrl = conn.GetRequestUrl();
                else
                    requestUrl = nextLink;

                if (requestUrl.Contains("{0}"))
                {
                    requestUrl = string.Format(requestUrl, prof.ProfileId);
                }
            }
            else if (string.IsNullOrEmpty(nextLink))
            {
                requestUrl = request.GetUrl(conn.ServiceUrl, conn.GetRequestUrl(), prof.ProfileId);
            }
            else
            {
                requestUrl = nextLink;
            }

            return requestUrl;
        }

        /// <summary>
        /// Connection test that returns true when the column metadata download yields at least one
        /// row. It calls downloadColumns directly, so it bypasses the column cache and always calls
        /// the API, although jsonColumns is overwritten. Errors reach the caller, except that a
        /// failure for a specific GA4 property is retried once with ~all.
        /// </summary>
        public static bool Test(GoogleDataConnection conn)
        {
            if (downloadColumns(conn).Rows.Count <= 0)
            {
                return false;
            }

            return true;
        }
    }
}
