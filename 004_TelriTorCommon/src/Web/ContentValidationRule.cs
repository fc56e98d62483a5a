/*
 * A response rule that, when enabled, compares the whole response body with Value using Operator
 * through the shared AssertValue helper.
 */
using System;
using System.Xml.Serialization;
using TelriTor.Common.Util;

namespace TelriTor.Common.Web
{
    [Serializable()]
    public class ContentValidationRule : ResponseValidationRule, IResponseValidationRule
    {
        public ContentValidationRule() { }

        public string Value { get; set; }

        public ResponseValidationRuleType RuleType
        {
            get { return ResponseValidationRuleType.ContentValidation; }
        }

        public void Validate(HttpRequestInfo info)
        {
            // A disabled rule returns without checking, so it can never fail.
            if (!Enabled)
                return;

            ResponseValidationRule.AssertValue("Content", Operator, Value, info.ResponseData, true);
        }
    }
}
