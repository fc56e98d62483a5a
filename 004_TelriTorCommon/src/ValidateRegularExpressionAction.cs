/*
 * Tests a value against a regular expression with culture-invariant matching. The base validation
 * receives the match result together with a filter-expression error message, using an equals
 * comparison against the expected outcome.
 */
using System.Text.RegularExpressions;
using TelriTor.Common.Web;

namespace TelriTor.Common
{
    public class ValidateRegularExpressionAction : ValidationActionBase, IValidationAction
    {
        string _value;
        string _expression;
        public ValidateRegularExpressionAction(string value, string expression, bool expected)
            : base(MatchOperator.Eq, expected)
        {
            _expression = expression;
            _value = value;
        }

        public void Validate()
        {
            bool result = Regex.IsMatch(_value, _expression, RegexOptions.CultureInvariant);
            Validate(result, "Invalid filter expression. Result did not match");
        }
    }
}
