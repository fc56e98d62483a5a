namespace TelriTor.Common
{
    /// <summary>
    /// Named date ranges that CommonUtil.GetDateRange turns into start and end dates. None (the
    /// default) means no range: explicit dates are used.
    /// </summary>
    public enum DateRangeType
    {
        None,
        Custom,
        Today,
        Yesterday,
        WeekToDate,
        MonthToDate,
        YearToDate,
        LastWeek,
        LastMonth,
        LastYear,
        Last7Days,
        Last10Days,
        Last15Days,
        Last30Days,
        ThisMonth,
        User_Defined
    }
}
