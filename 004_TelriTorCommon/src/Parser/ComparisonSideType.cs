/*
 * Tells whether a comparison side is a column, a static value or a parameter.
 */
namespace TelriTor.Common.Parser
{
    public enum ComparisonSideType
    {
        Column,
        Static,
        Parameter,
    }
}
