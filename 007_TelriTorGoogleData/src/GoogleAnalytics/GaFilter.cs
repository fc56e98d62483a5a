using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Json;

namespace TelriTor.GoogleData.GoogleAnalytics
{
    /// <summary>
    /// A report filter parsed from Analytics filter text, as condition sets joined by AND (";")
    /// whose conditions are joined by OR (","). A condition is "column operator value" with
    /// one of the v3 operators (==, =@, =~, &gt;, &lt;, &gt;=, &lt;=) or a GA4 operation name
    /// between spaces, e.g. "ga:country==Japan;ga:sessions&gt;10" or "city IN Paris,Rome". The
    /// filter dialog's JSON (ToJson) is read as well.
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
        public GoogleAnalyticsPropertyType PropertyType;

        public GaFilter()
        {
        }

        public GaFilter(GoogleAnalyticsPropertyType propertyType)
        {
            PropertyType = propertyType;
        }

        /// <summary>
        /// True for the filter dialog's JSON, false for filter text.
        /// </summary>
        public static bool IsJson(string filterText)
        {
            return filterText != null && filterText.TrimStart().StartsWith("{");
        }

        public static GaFilter CreateFilterInfo(string filterText, GoogleAnalyticsPropertyType propertyType)
        {
            if (IsJson(filterText))
            {
                GaFilter saved = JsonHelper.DeserializeFromString<GaFilter>(filterText);
                saved.SetPropType(propertyType);
                return saved;
            }
            GaFilter filter = new GaFilter(propertyType);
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

        public string ToJson()
        {
            return JsonHelper.SerializeToString(this);
        }

        /// <summary>
        /// The filter is for a property of the type; GA4 columns get their GA4 names (an old UA
        /// name with none throws).
        /// </summary>
        public void SetPropType(GoogleAnalyticsPropertyType propertyType)
        {
            PropertyType = propertyType;
            foreach (GaCondition c in ConditionSets.SelectMany(s => s.Conditions))
                c.Column = GoogleAnalyticsRestHelper.ConvertUAToGa4(c.Column, propertyType);
        }

        public List<GaCondition> GetDimensionConditions()
        {
            return ConditionSets.SelectMany(s => s.Conditions).Where(c => c.ColumnType == GaColumnType.DIMENSION).ToList();
        }

        public List<GaCondition> GetMetricConditions()
        {
            return ConditionSets.SelectMany(s => s.Conditions).Where(c => c.ColumnType == GaColumnType.METRIC).ToList();
        }

        /// <summary>
        /// The filter text the request sends (a v3 query's filters), as CreateFilterInfo reads it:
        /// a set's dimension conditions and its metric conditions each joined by "," (OR) or ";"
        /// (AND), the parts by ";". GA4 conditions put the operation between spaces, with "_CS"
        /// when the filter is case-sensitive. A NOT filter type has no text.
        /// </summary>
        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (GaConditionSet set in ConditionSets)
            {
                bool and = ConditionSets.Count == 1 ? UseAnd : set.UseAnd;
                parts.Add(JoinConditions(set.Conditions, GaColumnType.DIMENSION, and));
                parts.Add(JoinConditions(set.Conditions, GaColumnType.METRIC, UseAndForMetric == GaBool.None ? and : UseAndForMetric == GaBool.Yes));
            }
            return string.Join(";", parts.Where(p => p.Length > 0));
        }

        private string JoinConditions(List<GaCondition> conditions, GaColumnType type, bool and)
        {
            return string.Join(and ? ";" : ",", conditions
                .Where(c => c.ColumnType == type && !string.IsNullOrEmpty(c.Column) && !string.IsNullOrEmpty(c.Operator))
                .Select(c => char.IsLetter(c.Operator[0])
                    ? c.Column + " " + c.Operator + (CaseSensitive && type == GaColumnType.DIMENSION && !c.Operator.EndsWith("_CS") ? "_CS" : "") + " " + c.Value
                    : c.Column + c.Operator + c.Value));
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
                GaCondition cond = FromV3(text.Substring(0, idx).Trim(), op, text.Substring(idx + op.Length).Trim(), propertyType);
                // A UA (v3) filter keeps its operator, which its request sends as is.
                if (propertyType != GoogleAnalyticsPropertyType.GA4) cond.Operator = op;
                return cond;
            }
            return null;
        }

        private static GaCondition FromV3(string col, string op, string val, GoogleAnalyticsPropertyType propertyType)
        {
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
