/*
 * Failure mode choices, based on whether rows or an expression were found and handled; Default is
 * 0.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public enum ApiRequestFailureMode
    {
        Default,
        RowsFound,
        RowsFoundAndNotHandled,
        RowsNotFound,
        ExpressionFound,
        ExpressionFoundNotHandled
    }
}
