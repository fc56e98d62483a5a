namespace TelriTor.Common
{
    /// <summary>
    /// The period after which a log file moves to a new name.
    /// </summary>
    public enum LogRollingType
    {
        None,
        Date,
        DayOfWeek,
        DayOfMonth,
        Hour,
        Minute,
        Second
    }
}
