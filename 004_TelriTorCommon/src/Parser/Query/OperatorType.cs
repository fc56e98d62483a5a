/*
 * Operators a query filter can use: first the logical ones, with the same names and numbers as
 * LogicalOperatorType, then comparisons, ranges, null tests, text matches, set tests and attribute
 * existence checks.
 */
namespace TelriTor.Common.Parser.Query
{
    public enum OperatorType 
    { 
        None, 
        And, 
        Or, 
        Not 
        , Equal //=
        , NotEqual //!=
        , GreaterThan //>
        , GreaterThanEqual //>=
        , Between 
        , NotBetween 
        , LessThan //<
        , LessThanEqual //<=
        , IsNull 
        , IsNotNull
        , Contains 
        , Like 
        , NotLike 
        , NotContains 
        , In
        , NotIn 
        , BeginsWith
        , ExistsAttr 
        , NotExistsAttr
        
    }
}
