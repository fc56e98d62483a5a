/*
 * Defines the base response-validation rule and a setting that holds a list of rules plus a
 * MatchAny flag. Rules compare values through CommonUtil.AssertValue.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common;

namespace TelriTor.Common.Web
{
    /// <summary>
    /// XmlInclude lets XmlSerializer read and write the three derived rule types when they sit in
    /// the Rules list, which is typed by this base class.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(StatusCodeValidationRule))]
    [System.Xml.Serialization.XmlInclude(typeof(ContentValidationRule))]
    [System.Xml.Serialization.XmlInclude(typeof(HeaderValidationRule))]
    public class ResponseValidationRule
    {
        public ResponseValidationRule()
        {
        }
        public bool Enabled { get; set; }
        public MatchOperator Operator { get; set; }

        /// <summary>
        /// Forwards to CommonUtil.AssertValue, always passing false as its final argument. throwEx
        /// chooses between returning a result and throwing.
        /// </summary>
        protected static bool AssertValue(string msg, MatchOperator op, object valueExpected, object valueActual, bool throwEx) {
            return CommonUtil.AssertValue(msg, op, valueExpected, valueActual, throwEx, false);
        }

        
    }

    [Serializable]
    public class ResponseValidationSetting
    {
        public ResponseValidationSetting()
        {
            Rules = new List<ResponseValidationRule>();
        }

        public bool MatchAny { get; set; }
        public List<ResponseValidationRule> Rules { get; set; }
    }
}
