using System;

namespace TelriTor.Common.Web
{
    /// <summary>
    /// Checks the response status code against Value using the inherited Operator, and only when
    /// the rule is Enabled.
    /// </summary>
    [Serializable()]
    public class StatusCodeValidationRule : ResponseValidationRule, IResponseValidationRule
    {
        public StatusCodeValidationRule() { }

        public string Value { get; set; }

        public ResponseValidationRuleType RuleType
        {
            get { return ResponseValidationRuleType.StatusCodeValidation; }
        }

        public void Validate(HttpRequestInfo info)
        {
            if (!Enabled)
                return;

            ResponseValidationRule.AssertValue("Status Code", Operator, Value, info.ResponseStatusCode.ToString(), true);
        }
    }
}
