using System;

namespace TelriTor.Common.Connectivity.Api
{
    /// <summary>
    /// Marked [Flags]; each rule is its own bit. DateTime, Number and Range keep their earlier
    /// values 1, 2 and 4; Regex takes 8, as its earlier 3 was DateTime | Number.
    /// </summary>
    [Flags]
    public enum ApiParameterValidationRule
    {
        None = 0,
        DateTime = 1,
        Number = 2,
        Regex = 8,
        Range = 4
    }
}
