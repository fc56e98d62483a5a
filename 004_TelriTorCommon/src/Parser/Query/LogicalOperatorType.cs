/*
 * Logical operators that join query conditions; None is the zero value.
 */
namespace TelriTor.Common.Parser.Query
{
    public enum LogicalOperatorType 
    { 
        None, 
        And, 
        Or, 
        Not 
    }
}
