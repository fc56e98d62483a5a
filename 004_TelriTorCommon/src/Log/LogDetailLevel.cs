namespace TelriTor.Common
{
    /// <summary>
    /// Ordered from least to most log output; callers compare levels with &lt; and &gt;=. None (the
    /// default) logs the usual messages; Disabled, also called Off, logs nothing.
    /// </summary>
    public enum LogDetailLevel
    {
        Disabled = -1,
        Off = Disabled,
        None = 0,
        Low,
        Basic,
        Normal,
        Detailed,
        High,
        Verbose,
        Debug,
        All
    }
}
