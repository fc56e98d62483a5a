using System;
using System.Collections.Generic;

namespace TelriTor.GoogleData.GoogleAnalytics
{
    /// <summary>
    /// A report filter parsed from Analytics filter text, as condition sets joined by AND (";")
    /// whose conditions are joined by OR (","). A condition is "column operator value" with
    /// one of the v3 operators (==, =@, =~, &gt;, &lt;, &gt;=, &lt;=) or a GA4 operation name
    /// between spaces, e.g. "ga:country==Japan;ga:sessions&gt;10" or "city IN Paris,Rome".
    /// </summary>
    public class GaFilter
    {
        internal static readonly string[] V3Operators = { "==", "=@", "=~", ">=", "<=", ">", "<" };

        public List<GaConditionSet> ConditionSets = new List<GaConditionSet>();
        public bool UseAnd = true;
        public GaBool UseAndForMetric = GaBool.None;
        public GaFilterType FilterType = GaFilterType.Default;
        public GaFilterType FilterTypeForMetric = GaFilterType.Default;
        public bool CaseSensitive;

        public static GaFilter CreateFilterInfo(string filterText, GoogleAnalyticsPropertyType propertyType)
        {
            GaFilter filter = new GaFilter();
            foreach (string setText in filterText.Split(new[] { ';', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (setText.Trim().Length == 0) continue;
                GaConditionSet set = new GaConditionSet();
                GaCondition last = null;
                foreach (string part in setText.Split(','))
                {
                    GaCondition cond = GaCondition.Parse(part.Trim(), propertyType);
                    // A part with no operator is one more value of the previous condition, as in
                    // "city IN Paris,Rome".
                    if (cond == null && last != null) last.Value += "," + part.Trim();
                    else if (cond != null) set.Conditions.Add(last = cond);
                }
                filter.ConditionSets.Add(set);
            }
            if (filter.ConditionSets.Count == 1) filter.UseAnd = filter.ConditionSets[0].UseAnd;
            return filter;
        }

    }

    public class GaConditionSet
    {
        public List<GaCondition> Conditions = new List<GaCondition>();
        public bool UseAnd = false;
    }

    public class GaCondition
    {
        public string Column;
        public GaColumnType ColumnType;
        public string Operator;
        public string Value;

        /// <summary>
        /// The condition in text, or null when the text has no operator.
        /// </summary>
        public static GaCondition Parse(string text, GoogleAnalyticsPropertyType propertyType)
        {
            string[] words = text.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 3)
            {
                StringOpGa4 sop;
                NumericOpGa4 nop;
                if (Enum.TryParse(words[1], out nop))
                    return New(words[0], GaColumnType.METRIC, nop.ToString(), words[2], propertyType);
                if (Enum.TryParse(words[1].Replace("_CS", ""), out sop))
                    return New(words[0], GaColumnType.DIMENSION, words[1], words[2], propertyType);
            }

            foreach (string op in GaFilter.V3Operators)
            {
                int idx = text.IndexOf(op, StringComparison.Ordinal);
                if (idx <= 0) continue;
                string col = text.Substring(0, idx).Trim();
                string val = text.Substring(idx + op.Length).Trim();
                switch (op)
                {
                    case "=@": return New(col, GaColumnType.DIMENSION, StringOpGa4.CONTAINS.ToString(), val, propertyType);
                    case "=~": return New(col, GaColumnType.DIMENSION, StringOpGa4.PARTIAL_REGEXP.ToString(), val, propertyType);
                    case ">": return New(col, GaColumnType.METRIC, NumericOpGa4.GREATER_THAN.ToString(), val, propertyType);
                    case "<": return New(col, GaColumnType.METRIC, NumericOpGa4.LESS_THAN.ToString(), val, propertyType);
                    case ">=": return New(col, GaColumnType.METRIC, NumericOpGa4.GREATER_THAN_OR_EQUAL.ToString(), val, propertyType);
                    case "<=": return New(col, GaColumnType.METRIC, NumericOpGa4.LESS_THAN_OR_EQUAL.ToString(), val, propertyType);
                    default:
                        // "==" compares text, unless the value is a number.
                        double d;
                        if (double.TryParse(val, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                            return New(col, GaColumnType.METRIC, NumericOpGa4.EQUAL.ToString(), val, propertyType);
                        return New(col, GaColumnType.DIMENSION, StringOpGa4.EXACT.ToString(), val, propertyType);
                }
            }
            return null;
        }

        private static GaCondition New(string column, GaColumnType type, string op, string value, GoogleAnalyticsPropertyType propertyType)
        {
            return new GaCondition()
            {
                Column = GoogleAnalyticsRestHelper.ConvertUAToGa4(column, propertyType, false),
                ColumnType = type,
                Operator = op,
                Value = value
            };
        }
    }
}
