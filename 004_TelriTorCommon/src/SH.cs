namespace TelriTor.Common
{
    /// <summary>
    /// Message formats of the argument checks in CommonUtil: {0} is the argument name, {1} the
    /// limit.
    /// </summary>
    internal static class SH
    {
        internal const string CommonUtil_Value_must_be_greater_than_or_equal_to = "{0} must be greater than or equal to {1}.";
        internal const string CommonUtil_Value_must_be_less_than_or_equal_to = "{0} must be less than or equal to {1}.";
    }
}
