/*
 * Describes checks on an HTTP response. Each IResponseValidationRule reports its rule type (status
 * code, content or header) and validates an HttpRequestInfo. MatchOperator lists the comparisons a
 * rule can use, and each Description gives the operator's symbol or wording.
 */
using System;
using TelriTor.Common.Log;
using TelriTor.Common.Parser;
using TelriTor.Common.Util;
using TelriTor.Common.Ssis;
using TelriTor.Common.Data;
using System.ComponentModel;

namespace TelriTor.Common.Web
{
    public interface IResponseValidationRule
    {
        ResponseValidationRuleType RuleType { get; }
        /// <summary>
        /// Validate returns nothing, so a failed check has to show through the request info or an
        /// exception.
        /// </summary>
        void Validate(HttpRequestInfo info);
    }

    [Serializable]
    public enum ResponseValidationRuleType
    {
        StatusCodeValidation,

        ContentValidation,

        HeaderValidation

    }

    /// <summary>
    /// Eq is the zero value, so an unset operator means equality.
    /// </summary>
    [Serializable]
    public enum MatchOperator
    {
        [Description("=")]
        Eq,
        [Description("!=")]
        NotEq,
        [Description(">")]
        Gt,
        [Description(">=")]
        GtEq,
        [Description("<")]
        Lt,
        [Description("<=")]
        LtEq,
        [Description("Contains")]
        Contains,
        [Description("Not Contains")]
        NotContains,

        [Description("Starts With")]
        StartsWith,

        [Description("Ends With")]
        EndsWith,
        [Description("RegX Match")]
        RegX,
        [Description("Not RegX Match")]
        NotRegX,
        [Description("Between (Use # e.g. 100#200)")]
        Between,
        [Description("In (Use comma e.g. val1,val2,val3...)")]
        In,
        [Description("Not In (Use comma e.g. val1,val2,val3...)")]
        NotIn
    }
}
