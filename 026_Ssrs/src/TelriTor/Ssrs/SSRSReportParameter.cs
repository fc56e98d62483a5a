/*
 * Carries a report parameter's name, value and server-reported metadata in serializable form, with
 * the valid-value choices it may take. The report service wrappers fill these objects from the
 * server's parameter lists. GetDefaultValuesAsCSV joins the default values with a separator the
 * caller picks. Clone makes a shallow copy, so DefaultValues and ValidValues stay the same arrays
 * in the original and the copy.
 */
using System;

namespace TelriTor.Ssrs
{
    /// <summary>
    ///     Serializable report parameter object
    /// </summary>
    [Serializable]
    public class SSRSReportParameter : IReportParameter, ICloneable
    {
        public SSRSReportParameter() { }

        /// <summary>
        /// Value is set only here; the other constructor leaves Value null and every other property
        /// at its default.
        /// </summary>
        public SSRSReportParameter(string name, object value, bool multiVal)
        {
            Name = name;
            MultiValue = multiVal;
            Value = value;
        }

        public SSRSReportParameter(string name, bool multiVal)
        {
            Name = name;
            MultiValue = multiVal;
        }

        public bool MultiValue { get; set; }

        public string Name { get; set; }

        public object Value { get; set; }

        public bool AllowBlank { get; set; }

        public bool Nullable { get; set; }

        public bool NullableSpecified { get; set; }

        public string[] DefaultValues { get; set; }

        public bool DefaultValuesQueryBased { get; set; }

        public SSRSParameterValidValue[] ValidValues { get; set; }

        public bool ValidValuesQueryBased { get; set; }

        public string ParameterTypeName { get; set; }

        public string ParameterStateName { get; set; }

        public bool AllowBlankSpecified { get; set; }

        public bool PromptUserSpecified { get; set; }

        public string Prompt { get; set; }

        public bool PromptUser { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Puts paraSap between items and never at the ends. {"a","b","c"} with ',' gives "a,b,c",
        /// and one item comes back unchanged. A null element adds only its separator, so {"a",null}
        /// gives "a,".
        /// </summary>
        public string GetDefaultValuesAsCSV(char paraSap)
        {
            string retVal = "";

            if (DefaultValues == null || DefaultValues.Length == 0) return string.Empty;

            for (int i = 0; i < DefaultValues.Length; i++)
            {
                string currVal = DefaultValues[i];
                if (i > 0)
                    retVal = retVal + paraSap + currVal;
                else
                    retVal = currVal;
            }

            return retVal;
        }
    }

    [Serializable]
    public class SSRSParameterValidValue
    {
        public SSRSParameterValidValue() { }

        public string Label { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// A null Value prints as an empty string rather than null.
        /// </summary>
        public override string ToString()
        {
            return Value != null ? Value : string.Empty;
        }
    }
}
