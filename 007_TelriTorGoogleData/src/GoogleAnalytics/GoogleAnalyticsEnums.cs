using System.ComponentModel;

namespace TelriTor.GoogleData.GoogleAnalytics
{
    /// <summary>
    /// Which Analytics API a property is read through: Universal Analytics (v3) or GA4.
    /// </summary>
    public enum GoogleAnalyticsPropertyType
    {
        [Description("Universal Analytics (UA)")] UA_ALL = 0,
        [Description("Google Analytics 4 (GA4)")] GA4 = 1
    }

    public enum GoogleDataQueryMode
    {
        [Description("Build query from settings")] Guided = 0,
        [Description("Direct URL")] DirectUrl = 1,
        [Description("From template")] FromTemplate = 2
    }

    public enum GoogleDataQueryTemplate
    {
        MetaAccounts,
        MetaProfiles,
        MetaViews,
        MetaColumns,
        MetaSegments,
        WebTrafficReport,
        WebPaidTrafficReport,
        WebMobileAndTabletTrafficReport,
        WebKeywordAnalysisReport,
        WebReferralTrafficReport,
        WebSpeedByDateReport,
        WebSpeedByPageReport,
        WebChannelTrafficReport,
        EcommerceSalesReport,
        EcommerceTransactionsReport,
        AdWordsCampaignPerformanceReport,
        AdWordsKewordsPerformanceReport
    }

    /// <summary>
    /// The report's sampling level; the name is the API's samplingLevel value.
    /// </summary>
    public enum GoogleDataSamplingLevel
    {
        DEFAULT,
        FASTER,
        HIGHER_PRECISION
    }

    public enum GaColumnType
    {
        DIMENSION,
        METRIC
    }

    public enum GaBool
    {
        None,
        Yes,
        No
    }

    /// <summary>
    /// GA4 string filter operations.
    /// </summary>
    public enum StringOpGa4
    {
        EXACT,
        BEGINS_WITH,
        ENDS_WITH,
        CONTAINS,
        FULL_REGEXP,
        PARTIAL_REGEXP,
        IN
    }

    /// <summary>
    /// GA4 numeric filter operations.
    /// </summary>
    public enum NumericOpGa4
    {
        EQUAL,
        LESS_THAN,
        LESS_THAN_OR_EQUAL,
        GREATER_THAN,
        GREATER_THAN_OR_EQUAL,
        BETWEEN
    }
}
