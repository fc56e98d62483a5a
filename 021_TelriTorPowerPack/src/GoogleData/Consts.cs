/*
 * Supplies the fixed property names, help texts and default values for a Google Analytics
 * reporting component's settings. These cover query mode and template, direct URL or request body,
 * profile selection, date range, dimensions, metrics, sorting, filters, segment, sampling and row
 * limits. Most settings appear as a set of constants sharing a stem: the bare PROP_ name holds the
 * property name, _DESC its description, and _DEFAULT a starting value typed like the property
 * itself (enum, int or string). The members are compile-time constants with no state and no
 * required call order. Multi-line descriptions embed \r\n line breaks and • bullets in the text
 * itself.
 */
using System;
using System.Linq;
using TelriTor.Common;
using TelriTor.GoogleData.GoogleAnalytics;

namespace TelriTor.PowerPack.GoogleData
{
    /// <summary>
    /// Every member is const, so the compiler copies each value into any assembly that reads it;
    /// after a value is edited, those assemblies see the change only once they are rebuilt.
    /// </summary>
    public static class Consts
    {    
        /// <summary>
        /// Stands apart from the property sets as a lone int with no name or description partner.
        /// </summary>
        public const int DEFAULT_COL_LENGTH = 255;        

        /// <summary>
        /// The other bare PROP_ names hold a PascalCase word, but this one holds an upper-case
        /// hyphenated key. It has a description but no _DEFAULT partner.
        /// </summary>
        public const String PROP_RUNTIMECONNECTION = "ZS-GOOGLE-DATA";	
        public const String PROP_RUNTIMECONNECTION_DESC = "Runtime connection for this component";
        
        public const String PROP_QUERY_MODE = "QueryMode";
        public const String PROP_QUERY_MODE_DESC = "Query mode for google data. In Automatic mode you can specify various properties and it will create url for you.";
        /// <summary>
        /// An enum const. The QueryUrl and QueryBody texts tie those two properties to a different
        /// mode, DirectUrl, so under this Guided default their texts mark them as not applicable,
        /// which matches their empty defaults.
        /// </summary>
        public const GoogleDataQueryMode PROP_QUERY_MODE_DEFAULT = GoogleDataQueryMode.Guided;

        public const String PROP_QUERY_TEMPLATE = "QueryTemplate";
        public const String PROP_QUERY_TEMPLATE_DESC = "Predefined settings for query. This is great way to start with predefined templates so you don't have learn about various settings.";
        /// <summary>
        /// New components start from the search keyword template (search engine traffic by
        /// keyword), so the initial dimensions and metrics come from that template.
        /// </summary>
        public const GoogleDataQueryTemplate PROP_QUERY_TEMPLATE_DEFAULT = GoogleDataQueryTemplate.WebKeywordAnalysisReport;

        public const String PROP_QUERY_URL = "QueryUrl";
        public const String PROP_QUERY_URL_DESC = "Direct URL for query. This is only applicable when QueryMode=DirectUrl. User pass all parameters in query string using full URL";
        public const String PROP_QUERY_URL_DEFAULT = "";

        public const String PROP_QUERY_BODY = "QueryBody";
        /// <summary>
        /// Described as the request body for GA4 queries, while QueryUrl carries the full URL form;
        /// both texts limit them to DirectUrl mode.
        /// </summary>
        public const String PROP_QUERY_BODY_DESC = "Request Body with parameters for GA4. This is only applicable when QueryMode=DirectUrl. User pass all parameters in query string using full URL";
        public const String PROP_QUERY_BODY_DEFAULT = "";


        public const String PROP_PROFILE_ID = "ProfileId";
        /// <summary>
        /// The text offers two syntaxes. One is a plain comma list of profile IDs such as
        /// 100222333,100222444. The other is semicolon-separated accounts=, trackers= and profiles=
        /// clauses whose values are IDs unless prefixed with regex:, in which case they match
        /// names. For example, profiles=regex:(blogs|help|test) selects by profile name, while
        /// profiles=100222333,100222444 picks the same two IDs as the plain list. The regex
        /// backslash in the tracker examples is doubled only as a C# escape.
        /// </summary>
        public const String PROP_PROFILE_ID_DESC = "Web profile ID(s) or expression to select multiple profiles for which you want to retrieve data. This is the code of the website we have paired with the Reporting API. This property support filter by account, tracker and profile. You can use id or name in the advanced expression.\r\n\r\nSyntax (Simple Select): {profile-id1}[,profile-id2]....[,profile-idN]\r\n--OR--\r\nSyntax (Advanced Select): [accounts={account-id1,[account-id1]...[account-idN]}|{regex:expression-for-account-name}][;trackers={tracker-id1,[tracker-id1]...[tracker-idN]}|{regex:expression-for-tracker-name}] [;profiles={profile-id1,[profile-id1]...[profile-idN]}|{regex:expression-for-profile-name}]\r\n\r\n--------------Examples------------\r\nHere are some examples of different ways you can supply list of profile names or ids\r\n//1. Extract data from single profile (i.e. view). Use Single Profile ID.\r\n100222333\r\n\r\n//2. Extract data from multiple profiles (i.e. views). Use Profile ID list. In below example extract from View ID 100222333 and 100222444\r\n100222333,100222444\r\n--OR--\r\nprofiles=100222333,100222444\r\n\r\n//3. Extract data from all accounts where profile name contains words like \"blogs\" or \"help\" or \"test\". You can filter based on name by using \"regex:\" prefix. If \"regex:\" prefix not specified then it will treat value as ID(s).\r\nprofiles=regex:(blogs|help|test)\r\n\r\n//4. Extract data from all accounts where profile name DOES NOT contain words like \"demo\" or \"test\". You can filter based on name by using \"regex:\" prefix. If \"regex:\" prefix not specified then it will treat value as ID(s).\r\nprofiles=regex:^((?!demo|test).)*$\r\n\r\n//5. Extract data from account names like \"demo\" --OR-- profile names like \"help\" or \"test\"\r\naccounts=regex:demo;profiles=regex:(help|test)\r\n\r\n//6. Extract data from all profiles of account IDs 10000001 and 10000002 and any profile names like \"help\" or \"test\"\r\naccounts=10000001,10000002;profiles=regex:(help|test)\r\n\r\n//7. Extract data for all profiles found under Tracker names like UA-100000-???? (i.e. UA-100000-1, UA-100000-2 ....)\r\ntrackers=regex:UA-1000000-\\d+;\r\n\r\n//8. Extract data for profile names like \"test\" or \"demo\" and profiles under Tracker names like UA-100000-???? (i.e. UA-100000-1, UA-100000-2 ....)\r\ntrackers=regex:UA-1000000-\\d+;profiles=regex:(test|demo)\r\n\r\n//9. Extract data for account name start with word \"Contoso\" or any profile name contains word like \"test\" or \"demo\"\r\naccounts=regex:^Contoso;profiles=regex:(test|demo)\r\n\r\n";
        public const String PROP_PROFILE_ID_DEFAULT = "";

        public const String PROP_DATE_RANGE_TYPE = "DateRangeType";
        public const String PROP_DATE_RANGE_TYPE_DESC = "Date range type for report. Use Custom date range if you have dynamic date range not listed in predefined list";
        /// <summary>
        /// Default is Last30Days; by its text, a Custom range type is the choice when the dates are
        /// dynamic and not in the predefined list.
        /// </summary>
        public const DateRangeType PROP_DATE_RANGE_TYPE_DEFAULT = DateRangeType.Last30Days;

        public const String PROP_START_DATE = "ReportStartDate";
        /// <summary>
        /// Besides fixed and relative dates, the text allows {{User::varName}} variable
        /// placeholders in the value.
        /// </summary>
        public const String PROP_START_DATE_DESC = "Start date for report date range. All Analytics data requests must specify a date range. If you do not include start-date and end-date parameters in the request, the server returns an error. Date values can be for a specific date by using the pattern YYYY-MM-DD or relative by using today, yesterday, or the NdaysAgo pattern. Values must match [0-9]{4}-[0-9]{2}-[0-9]{2}|today|yesterday|[0-9]+(daysAgo). The earliest valid start-date is 2005-01-01. There is no upper limit restriction for a start-date.Relative dates are always relative to the current date at the time of the query and are based on the timezone of the view (profile) specified in the query. Example date range for the last 10 days (starting today) using relative dates: ReportStartDate=9daysAgo and ReportEndDate=today. You may also use variable placeholders e.g. {{User::varStartDateString}}";
        /// <summary>
        /// With the end default "today", this start covers four days under the relative pattern the
        /// text defines: 3daysAgo, 2daysAgo, yesterday and today. The text's own example of
        /// 9daysAgo to today covers ten days in the same way. Both defaults use the relative forms
        /// rather than YYYY-MM-DD.
        /// </summary>
        public const String PROP_START_DATE_DEFAULT = "3daysAgo";

        public const String PROP_END_DATE = "ReportEndDate";
        public const String PROP_END_DATE_DESC = "End date for report date range. All Analytics data requests must specify a date range. If you do not include start-date and end-date parameters in the request, the server returns an error. Date values can be for a specific date by using the pattern YYYY-MM-DD or relative by using today, yesterday, or the NdaysAgo pattern. Values must match [0-9]{4}-[0-9]{2}-[0-9]{2}|today|yesterday|[0-9]+(daysAgo). The earliest valid end-date is 2005-01-01. There is no upper limit restriction for an end-date. Relative dates are always relative to the current date at the time of the query and are based on the timezone of the view (profile) specified in the query. Example date range for the last 10 days (starting today) using relative dates: ReportStartDate=9daysAgo and ReportEndDate=today. You may also use variable placeholders e.g. {{User::varEndDateString}}";
        public const String PROP_END_DATE_DEFAULT = "today";

        public const String PROP_DIMENSIONS = "Dimensions";
        public const String PROP_DIMENSIONS_DESC = "The dimensions parameter breaks down metrics by common criteria; for example, by ga:browser or ga:city. While you can ask for the total number of pageviews to your site, it might be more interesting to ask for the number of pageviews broken down by browser. In this case, you'll see the number of pageviews from Firefox, Internet Explorer, Chrome, and so forth. \r\nWhen using dimensions in a data request, be aware of the following constraints:\r\n•You can supply a maximum of 7 dimensions in any query.\r\n•You can not send a query composed only of dimensions: you must combine any requested dimensions with at least one metric.\r\n•Only certain dimensions can be queried in the same query. Use the valid combination tool in the  Dimensions and Metrics Reference to see which dimensions can be used together.\r\n";
        /// <summary>
        /// One dimension, well under the limit of 7 the description gives. Because the text forbids
        /// dimension-only queries, this default relies on the metrics default supplying at least
        /// one metric.
        /// </summary>
        public const String PROP_DIMENSIONS_DEFAULT = "ga:date";

        public const String PROP_METRICS = "Metrics";
        public const String PROP_METRICS_DESC = "The aggregated statistics for user activity to your site, such as clicks or pageviews. If a query has no dimensions parameter, the returned metrics provide aggregate values for the requested date range, such as overall pageviews or total bounces. However, when dimensions are requested, values are segmented by dimension value. For example, ga:pageviews requested with ga:country returns the total pageviews per country. When requesting metrics, keep in mind: \r\n•Any request must supply at least one metric; a request cannot consist only of dimensions.\r\n•You can supply a maximum of 10 metrics for any query.\r\n•Most combinations of metrics from multiple categories can be used together, provided no dimensions are specified.\r\n•A metric can be used in combination with other dimensions or metrics, but only where valid combinations apply for that metric. See the Dimensions and Metrics Reference for details. \r\n";
        /// <summary>
        /// Three comma-separated metrics, within the maximum of 10 stated in the description.
        /// Paired with the ga:date dimension default, the text says these values come back
        /// segmented by each date.
        /// </summary>
        public const String PROP_METRICS_DEFAULT = "ga:sessions,ga:users,ga:newUsers";


        public const String PROP_SORT_BY = "SortBy";
        public const String PROP_SORT_BY_DESC = "A list of metrics and dimensions indicating the sorting order and sorting direction for the returned data.\r\n•Sorting order is specified by the left to right order of the metrics and dimensions listed. \r\n•Sorting direction defaults to ascending and can be changed to descending by using a minus sign (-) prefix on the requested field. \r\n\r\nSorting the results of a query enables you to ask different questions about your data. For example, to address the question 'What are my top countries, and which browsers do they use most?' you can make a query with the following parameter. It sorts first by ga:country and then by ga:browser, both in ascending order:\r\nsort=ga:country,ga:browser\r\n\r\nTo answer the related question 'What are my top browsers, and which countries use them most?', you can make a query with the following parameter. It sorts first by ga:browser and then by ga:country, both in ascending order: sort=ga:browser,ga:country\r\n\r\nWhen using the sort parameter, keep in mind the following:\r\n•Sort only by dimensions or metrics values that you have used in the dimensions or metrics parameters. If your request sorts on a field that is not indicated in either the dimensions or metrics parameter, you will receive a error. \r\n•By default, strings are sorted in ascending alphabetical order\r\n in en-US locale. \r\n•Numbers are sorted in ascending numeric order by default. \r\n•Dates are sorted in ascending order by date by default. \r\n";
        /// <summary>
        /// Per its text, fields sort from left to right and a minus prefix makes one descending.
        /// With the defaults, -ga:sessions,ga:date would put the highest session counts first and
        /// break ties by ascending date. Sort fields must appear among the requested dimensions or
        /// metrics.
        /// </summary>
        public const String PROP_SORT_BY_DEFAULT = "";

        public const String PROP_MAXROWS = "MaxRows";
        public const String PROP_MAXROWS_DESC = "Maximum number of rows to return (To adjust batchsize check MaxResults property). 0=Unlimited";
        /// <summary>
        /// The description treats 0 as no row cap, while MaxResults sets the batch size of each
        /// response. By the two texts, a 25,000-row result with MaxRows 0 and MaxResults 10000
        /// arrives as batches of 10000, 10000 and 5000. Setting MaxRows to 15000 would stop after
        /// 15,000 rows.
        /// </summary>
        public const int PROP_MAXROWS_DEFAULT = 0;

        public const String PROP_FILTERS = "Filters";
        public const String PROP_FILTERS_DESC = "The filters query string parameter restricts the data returned from your request. To use the filters parameter, supply a dimension or metric on which to filter, followed by the filter expression.";
        public const String PROP_FILTERS_DEFAULT = "";

        public const String PROP_MAX_RESULTS = "MaxResults";
        public const String PROP_MAX_RESULTS_DESC = "Maximum number of rows to include in each response (i.e. Batch Size). You can use this in combination with start-index to retrieve a subset of elements, or use it alone to restrict the number of returned elements, starting with the first. If max-results is not supplied, the query returns the default maximum of 1000 rows.The Analytics Core Reporting API returns a maximum of 10,000 rows per request, no matter how many you ask for. It can also return fewer rows than requested, if there aren't as many dimension segments as you expect. For instance, there are fewer than 300 possible values for ga:country, so when segmenting only by country, you can't get more than 300 rows, even if you set max-results to a higher value.";
        /// <summary>
        /// Matches the 10,000-row per-request ceiling the description states, so a higher value
        /// gains nothing per request. Results with few distinct dimension values, such as fewer
        /// than 300 countries, return fewer rows regardless.
        /// </summary>
        public const int PROP_MAX_RESULTS_DEFAULT = 10000;

        public const String PROP_SEGMENT = "Segment";
        /// <summary>
        /// Accepts either a built-in segment ID or a full condition expression, both shown in the
        /// text.
        /// </summary>
        public const String PROP_SEGMENT_DESC = "Segment for query. Segment can be defined using inbuilt segment id or use custom segment expression. For example to use in-built segment for referral; data you can use expression with just ID (e.g. gaid::-8)  OR use full expression (e.g. sessions::condition::ga:medium==referral). Use report (MetaData: Segments) under QueryMode=FromTemplate to get full detail about all in-built or custom segments. For more information on segments visit https://developers.google.com/analytics/devguides/reporting/core/v3/segments";
        public const String PROP_SEGMENT_DEFAULT = "";

        public const String PROP_SAMPLING_LEVEL = "SamplingLevel";
        public const String PROP_SAMPLING_LEVEL_DESC = "Use this parameter to set the sampling level (i.e. the number of sessions used to calculate the result) for a reporting query. The allowed values are consistent with the web interface and include: \r\n•DEFAULT — Returns response with a sample size that balances speed and accuracy.\r\n•FASTER — Returns a fast response with a smaller sample size.\r\n•HIGHER_PRECISION — Returns a more accurate response using a large sample size, but this may result in the response being slower.\r\nIf not supplied, the DEFAULT sampling level will be used.See the Sampling section for details on how to calculate the percentage of sessions that were used for a query.";
        /// <summary>
        /// An enum const whose DEFAULT member mirrors the DEFAULT level the description says
        /// applies when none is given. By the text, FASTER and HIGHER_PRECISION trade accuracy
        /// against speed in opposite directions.
        /// </summary>
        public const GoogleDataSamplingLevel PROP_SAMPLING_LEVEL_DEFAULT = GoogleDataSamplingLevel.DEFAULT;
    }
}
