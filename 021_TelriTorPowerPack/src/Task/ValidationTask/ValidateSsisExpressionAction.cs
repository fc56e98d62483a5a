/*
 * Checks the result of an SSIS expression against an expected value. The constructor stores the
 * expression text and the variable dispenser, and Validate evaluates the expression through them,
 * then passes the result to the base-class comparison under the label "Expression".
 */
using System.CodeDom.Compiler;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;

// ReSharper disable once CheckNamespace
namespace TelriTor.PowerPack.Task.ValidationTask
{
    public class ValidateSsisExpressionAction : ValidationActionBase, IValidationAction
    {
        private string m_expression;
        private VariableDispenser m_vars;
        public ValidateSsisExpressionAction(string expression, VariableDispenser vars, MatchOperator op, object expectedValue)
            : base(op, expectedValue)
        {
            m_expression = expression;
            m_vars = vars;
        }

        public void Validate()
        {
            // The expression is evaluated when Validate is called, not when the object is built,
            // so any variables it reads have their values at that moment.
            var actualValue = new ExpressionEvaluator
            {
                Expression = m_expression
            }.Evaluate(m_vars);

            object value = actualValue;

            base.Validate(value, "Expression");
        }
    }
}
