using System;

namespace TelriTor.Common.Connectivity.Api
{
    /// <summary>
    /// Marked [Flags]; values are implicit 0 to 4.
    /// </summary>
    [Flags]
    public enum ApiParameterValidationRule
    {
        None,
        DateTime,
        Number,
        Regex,
        Range
    }
}
