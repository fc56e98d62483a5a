namespace TelriTor.Common.NoSql
{
    /// <summary>
    /// Kinds of log message, on the scale of LogDetailLevel: a message of a kind is logged when
    /// the logger's level is above it (warnings from Basic, information from Normal on).
    /// </summary>
    public enum LogType
    {
        Warning = LogDetailLevel.Low,
        Info = LogDetailLevel.Basic
    }
}
