/*
 * A response rule that passes when at least one response header matches: headers are scanned in
 * order, filtered by KeyName unless it is empty, and each value is compared with Value through
 * AssertValue using Operator. A disabled rule returns at once; no match throws an exception naming
 * the key, operator, expected value and last value seen.
 */
using System;
using System.Xml.Serialization;
using TelriTor.Common.Util;

namespace TelriTor.Common.Web
{
    [Serializable()]
    public class HeaderValidationRule : ResponseValidationRule, IResponseValidationRule
    {
        public HeaderValidationRule() {
            this.DataType = HeaderValueDataType.String;
        }

        public string KeyName { get; set; }
        public string Value { get; set; }
        public HeaderValueDataType DataType { get; set; }

        public ResponseValidationRuleType RuleType
        {
            get { return ResponseValidationRuleType.HeaderValidation; }
        }

        public void Validate(HttpRequestInfo info)
        {
            if (!Enabled)
                return;

            bool matched = false;
            var headers = info.ResponseObject.Headers;
            string actVal="";
            for (int i = 0; i < headers.Count; i++)
            {
                // Both names are lowercased with the invariant culture, so Content-Type and
                // content-type match; an empty KeyName lets every header through.
                string keyName = headers.Keys[i].ToLowerInvariant();
                string actualValue = headers[i];
                if (!string.IsNullOrEmpty(KeyName))
                {
                    if (KeyName.ToLowerInvariant() != keyName)
                        continue;
                }
                // Keeps the last compared value for the error message; it stays empty when no
                // header had the key.
                actVal = actualValue;
                   
                if (ResponseValidationRule.AssertValue("Header", Operator, Value, actualValue, false))
                {
                    matched = true;
                    break;
                }
            }
            var keyToShow = this.KeyName;
            if(string.IsNullOrEmpty(keyToShow)) keyToShow = "[Any]";
            if (!matched)
                throw new Exception(string.Format("Response validation rule is not matching. " +
                                        "Key='{0}' {1} Value='{2}' but actual value was '{3}' ", 
                                        keyToShow, this.Operator,this.Value, actVal));
        }
    }
}
