using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TelriTor.Common.Text;
using TelriTor.Common.Web;

namespace TelriTor.Common.Parser
{
    /// <summary>
    /// Evaluates row filter conditions dynamically against a row data provider at runtime
    /// </summary>
    public static class RowFilterEvaluator
    {
        // Numeric conversion that handles common numeric types without Convert.ToDecimal
        private static bool TryToDecimal(object o, out decimal result)
        {
            if (o is decimal d) { result = d; return true; }
            if (o is int i) { result = i; return true; }
            if (o is long l) { result = l; return true; }
            // Casting float or double to decimal throws OverflowException for NaN, infinity or
            // magnitudes beyond decimal's range; such values are reported as false.
            if (o is float f) { try { result = (decimal)f; return true; } catch (OverflowException) { result = 0m; return false; } }
            if (o is double db) { try { result = (decimal)db; return true; } catch (OverflowException) { result = 0m; return false; } }
            // Types not matched above fall back to IConvertible; a failed conversion (overflow,
            // unparsable string, NaN) is swallowed and reported as false rather than thrown.
            if (o is System.IConvertible) // fallback for other types that support IConvertible
            {
                try { result = Convert.ToDecimal(o, CultureInfo.InvariantCulture); return true; } catch { }
            }
            result = 0m;
            return false;
        }

        private static bool TryToBool(object o, out bool result)
        {
            if (o is bool b) { result = b; return true; }
            // Only "true"/"false" text (any case, surrounding whitespace allowed) converts; "1" or
            // "yes" do not.
            if (o is string s && bool.TryParse(s, out result)) return true;
            result = false;
            return false;
        }

        private static bool TryToDateTime(object o, out DateTime result)
        {
            if (o is DateTime dt) { result = dt; return true; }
            // RoundtripKind keeps the Kind given by the text, so "2020-01-01Z" becomes Utc and a
            // bare date stays Unspecified; DateTime comparison ignores Kind.
            if (o is string s && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result)) return true;
            result = default;
            return false;
        }

        /// <summary>
        /// Shared by the numeric, date and bool paths; any operator other than the six ordering
        /// ones yields false, including Between and In, which callers handle before reaching here.
        /// </summary>
        private static bool MatchComparable<T>(T a, T b, MatchOperator op) where T : IComparable<T>
        {
            int cmp = a.CompareTo(b);
            switch (op)
            {
                case MatchOperator.Eq: return cmp == 0;
                case MatchOperator.NotEq: return cmp != 0;
                case MatchOperator.Gt: return cmp > 0;
                case MatchOperator.GtEq: return cmp >= 0;
                case MatchOperator.Lt: return cmp < 0;
                case MatchOperator.LtEq: return cmp <= 0;
                default: return false;
            }
        }

        /// <summary>
        /// Evaluates a list of row filter conditions against row data
        /// </summary>
        /// <param name="conditions">The conditions to evaluate</param>
        /// <param name="provider">Provider for accessing column values from the current row</param>
        /// <returns>True if all conditions pass, false otherwise</returns>
        public static bool Evaluate(List<RowFilterCondition> conditions, IPropertyValueProvider provider)
        {
            return Evaluate(conditions, provider, null);
        }

        /// <summary>
        /// Evaluates a list of row filter conditions against row data with support for runtime parameters
        /// </summary>
        /// <param name="conditions">The conditions to evaluate</param>
        /// <param name="provider">Provider for accessing column values from the current row</param>
        /// <param name="parameterProvider">Provider for accessing runtime parameter values (optional)</param>
        /// <returns>True if all conditions pass, false otherwise</returns>
        public static bool Evaluate(List<RowFilterCondition> conditions, IPropertyValueProvider provider, IParameterValueProvider parameterProvider)
        {
            // An empty or null list means no filter, so every row passes.
            if (conditions == null || conditions.Count == 0)
                return true;

            // Check if profiling is enabled ONCE before the loop
            bool isProfilingEnabled = RowFilterProfiler.Enabled;

            // A null resource in using is allowed and skipped on dispose, so profiling costs
            // nothing when disabled.
            using (isProfilingEnabled ? RowFilterProfiler.TimeOperation("RowFilterEvaluator.Evaluate") : null)
            {
                // Cache conditions.Count to avoid repeated property access in the loop
                int conditionsCount = conditions.Count;
                int i = 0;

                // Conditions are AND-ed in list order, except that each run of adjacent IsOrGroup
                // entries forms one OR group; two groups separated by a normal condition are
                // independent, while two groups placed side by side merge into one.
                while (i < conditionsCount)
                {
                    var condition = conditions[i];

                    // Check if this is the start of an OR group
                    if (condition.IsOrGroup)
                    {
                        // Evaluate OR group - collect all conditions in this OR group
                        bool orGroupResult = false;

                        while (i < conditionsCount)
                        {
                            var orCondition = conditions[i];

                            // Evaluate this condition in the OR group
                            bool conditionResult = EvaluateCondition(orCondition, provider, parameterProvider, isProfilingEnabled);

                            // First match settles the group; the remaining members of the run are
                            // skipped without evaluation, so their column or parameter reads never
                            // happen.
                            if (conditionResult)
                            {
                                orGroupResult = true;
                                // Skip remaining conditions in this OR group (short-circuit)
                                i++;
                                // Advances past the rest of this run so the outer loop resumes at
                                // the first non-OR condition.
                                while (i < conditionsCount && conditions[i].IsOrGroup)
                                {
                                    i++;
                                }
                                break;
                            }

                            i++;

                            // If no more conditions or next is not part of this OR group, exit loop
                            if (i >= conditionsCount || !conditions[i].IsOrGroup)
                                break;
                        }

                        // If none of the OR group conditions matched, filter fails
                        if (!orGroupResult)
                            return false;
                    }
                    else
                    {
                        // Standard AND condition - must pass
                        if (!EvaluateCondition(condition, provider, parameterProvider, isProfilingEnabled))
                            return false;

                        i++;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Evaluates a single side of a comparison (column, static value, or parameter)
        /// </summary>
        private static object EvaluateSide(ComparisonSide side, IPropertyValueProvider provider, IParameterValueProvider parameterProvider, bool isProfilingEnabled)
        {
            // A missing side evaluates to null, which downstream means an IS NULL / IS NOT NULL
            // test.
            if (side == null)
                return null;

            switch (side.Type)
            {
                case ComparisonSideType.Column:
                    // Without a row provider a column reads as null rather than throwing.
                    if (provider == null)
                        return null;
                    if (isProfilingEnabled)
                        RowFilterProfiler.IncrementCounter("IPropertyValueProvider.GetValue");
                    return provider.GetValue(side.ColumnName);

                case ComparisonSideType.Static:
                    return side.StaticValue;

                case ComparisonSideType.Parameter:
                    // Only a missing provider throws; a provider that returns null for an unknown
                    // name lets the condition proceed as a null comparison.
                    if (parameterProvider == null)
                    {
                        // Throw exception for missing required parameter
                        throw new Exception($"Runtime parameter '@{side.ParameterName}' not found. Please provide parameter values before executing the query.");
                    }
                    if (isProfilingEnabled)
                        RowFilterProfiler.IncrementCounter("IParameterValueProvider.GetParameterValue");
                    return parameterProvider.GetParameterValue(side.ParameterName);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Evaluates a single filter condition against row data
        /// </summary>
        private static bool EvaluateCondition(RowFilterCondition condition, IPropertyValueProvider provider, IParameterValueProvider parameterProvider, bool isProfilingEnabled)
        {
            // Evaluate left and right sides using unified side model
            object actual;
            object expected;

            // Determine if we can use legacy path (both sides null) or must use dual-column path
            bool useLegacyPath = condition.LeftSide == null && condition.RightSide == null;

            // This path bypasses the profiler counter that the other column reads increment.
            if (useLegacyPath)
            {
                // Legacy path: compare column value against condition.Value
                actual = provider != null ? provider.GetValue(condition.Property) : null;
                expected = condition.Value;
            }
            else if (condition.RightSide != null && condition.RightSide.Type == ComparisonSideType.Static &&
                     (condition.LeftSide == null || condition.LeftSide.Type != ComparisonSideType.Column))
            {
                // LeftSide is parameter or static, RightSide is static
                actual = EvaluateSide(condition.LeftSide, provider, parameterProvider, isProfilingEnabled);
                // Taking StaticValue directly skips EvaluateSide for the right side.
                expected = condition.RightSide.StaticValue;
            }
            else if (condition.LeftSide != null && condition.LeftSide.Type == ComparisonSideType.Column &&
                     condition.RightSide != null && condition.RightSide.Type == ComparisonSideType.Static)
            {
                // Optimized: LeftSide is column, RightSide is static
                if (provider == null)
                    actual = null;
                else
                {
                    if (isProfilingEnabled)
                        RowFilterProfiler.IncrementCounter("IPropertyValueProvider.GetValue");
                    actual = provider.GetValue(condition.LeftSide.ColumnName);
                }
                expected = condition.RightSide.StaticValue;
            }
            else
            {
                // General path: full evaluation of both sides
                actual = EvaluateSide(condition.LeftSide, provider, parameterProvider, isProfilingEnabled);
                expected = EvaluateSide(condition.RightSide, provider, parameterProvider, isProfilingEnabled);
            }

            // Check if we can use optimized paths
            // Priority: Precomputed expected values -> IN optimization -> StringLike optimization -> String optimization -> Generic path
            bool canUsePrecomputed = condition.ExpectedNumber.HasValue ||
                                     condition.ExpectedDate.HasValue ||
                                     condition.ExpectedBool.HasValue ||
                                     condition.IsIn ||
                                     condition.IsStringLike ||
                                     condition.StringValue != null;

            if (canUsePrecomputed)
            {
                // Use optimized path with precomputed values
                return EvaluateConditionOptimized(condition, actual, expected);
            }

            // Fall back to generic path (no optimizations available)
            return EvaluateConditionGeneric(condition, actual, expected);
        }

        /// <summary>
        /// OPTIMIZED: Evaluates condition using precomputed expected values to avoid repeated conversions
        /// </summary>
        private static bool EvaluateConditionOptimized(RowFilterCondition condition, object actual, object expected)
        {
            var op = condition.Operator;
            var conditionValue = condition.Value;

            // Handle null cases first (applies to both Static values and Column references)
            if (conditionValue == null || expected == null)
            {
                bool actualIsNull = actual == null || actual == DBNull.Value;
                switch (op)
                {
                    case MatchOperator.Eq: return actualIsNull;
                    case MatchOperator.NotEq: return !actualIsNull;
                    default: return false;
                }
            }

            // Past the null check, a null or DBNull row value fails every operator, including
            // NotEq.
            if (actual == null || actual == DBNull.Value)
                return false;

            // OPTIMIZED PATH: Use precomputed expected values
            if (condition.ExpectedNumber.HasValue)
            {
                // Convert actual to number
                decimal actualNum;
                if (actual is decimal adNum)
                    actualNum = adNum;
                else if (!TryToDecimal(actual, out actualNum))
                    return false; // Cannot convert

                decimal expectedNum = condition.ExpectedNumber.Value;

                // Handle between operator
                if (condition.IsBetween)
                {
                    if (!condition.ExpectedNumber2.HasValue)
                        return false;
                    return actualNum >= expectedNum && actualNum <= condition.ExpectedNumber2.Value;
                }

                return MatchComparable(actualNum, expectedNum, op);
            }
            else if (condition.ExpectedDate.HasValue)
            {
                // Convert actual to date - OPTIMIZED: avoid Convert.ToDateTime for string
                DateTime actualDate;
                if (actual is DateTime dt)
                    actualDate = dt;
                else if (!TryToDateTime(actual, out actualDate))
                    return false; // Cannot convert

                DateTime expectedDate = condition.ExpectedDate.Value;

                // Handle between operator
                if (condition.IsBetween)
                {
                    if (!condition.ExpectedDate2.HasValue)
                        return false;
                    return actualDate >= expectedDate && actualDate <= condition.ExpectedDate2.Value;
                }

                return MatchComparable(actualDate, expectedDate, op);
            }
            else if (condition.ExpectedBool.HasValue)
            {
                // Convert actual to bool - OPTIMIZED: avoid Convert.ToBoolean
                bool actualBool;
                if (actual is bool ab)
                    actualBool = ab;
                else if (!TryToBool(actual, out actualBool))
                    return false; // Cannot convert

                return MatchComparable(actualBool, condition.ExpectedBool.Value, op);
            }

            // Convert actual to string - OPTIMIZED: use as operator instead of Convert.ToString
            string actualStr = actual as string ?? Convert.ToString(actual, CultureInfo.InvariantCulture);

            // String comparison with optional precomputed StringValue
            string expectedStr = condition.StringValue ?? (expected is string s ? s : Convert.ToString(expected, CultureInfo.InvariantCulture));

            StringComparison comparison = condition.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            // Handle IN operator - Use cached array
            if (condition.IsIn)
            {
                var invalues = condition.InValues;
                // IN matches whole strings only, with the same case rule as other string tests,
                // and reads the cached InValues rather than expected.
                for (int i = 0; i < invalues.Length; i++)
                {
                    if (string.Equals(actualStr, invalues[i], comparison))
                        return op != MatchOperator.NotIn;
                }
                return op == MatchOperator.NotIn;
            }

            // Handle string 'like' - OPTIMIZED: Use cached StringValue
            if (condition.IsStringLike)
            {
                // A compiled pattern replaces the plain substring test; without one, LIKE means
                // "contains", so an empty pattern matches every non-null row.
                if (condition.CompiledRegex != null)
                {
                    return condition.CompiledRegex.IsMatch(actualStr) != (op == MatchOperator.NotRegX);
                }
                else
                {
                    return StringLike(actualStr, expectedStr, op, comparison);
                }
            }

            // Ordinal ordering compares UTF-16 code units, so "10" < "9" and "Z" < "a" when case
            // matters.
            int cmp2 = string.Compare(actualStr, expectedStr, comparison);
            switch (op)
            {
                case MatchOperator.Eq: return cmp2 == 0;
                case MatchOperator.NotEq: return cmp2 != 0;
                case MatchOperator.Gt: return cmp2 > 0;
                case MatchOperator.GtEq: return cmp2 >= 0;
                case MatchOperator.Lt: return cmp2 < 0;
                case MatchOperator.LtEq: return cmp2 <= 0;
                default: return false;
            }
        }

        /// <summary>
        /// Contains, or what op names: starts with, ends with, or does not contain.
        /// </summary>
        private static bool StringLike(string actual, string expected, MatchOperator op, StringComparison comparison)
        {
            switch (op)
            {
                case MatchOperator.StartsWith: return actual.StartsWith(expected, comparison);
                case MatchOperator.EndsWith: return actual.EndsWith(expected, comparison);
                case MatchOperator.NotContains: return actual.IndexOf(expected, comparison) < 0;
                default: return actual.IndexOf(expected, comparison) >= 0;
            }
        }

        /// <summary>
        /// GENERIC: Evaluates condition using runtime type conversions (fallback path)
        /// </summary>
        private static bool EvaluateConditionGeneric(RowFilterCondition condition, object actual, object expected)
        {
            var op = condition.Operator;

            // Handle null cases first (applies to both Static values and Column references)
            if (expected == null)
            {
                bool actualIsNull = actual == null || actual == DBNull.Value;
                switch (op)
                {
                    case MatchOperator.Eq: return actualIsNull;
                    case MatchOperator.NotEq: return !actualIsNull;
                    default: return false;
                }
            }
            if (actual == null || actual == DBNull.Value)
                return false;

            // Date comparison when both sides can be read as dates
            bool isActualDate = TryToDateTime(actual, out DateTime actualDate);
            bool isExpectedDate = TryToDateTime(expected, out DateTime expectedDate);
            if (isActualDate && isExpectedDate)
            {
                // Handle between operator
                if (condition.IsBetween)
                {
                    // Upper bound comes from the precomputed ExpectedDate2, while the lower bound
                    // is the evaluated expected.
                    if (!condition.ExpectedDate2.HasValue)
                        return false;
                    return actualDate >= expectedDate && actualDate <= condition.ExpectedDate2.Value;
                }

                return MatchComparable(actualDate, expectedDate, op);
            }

            // Boolean comparison when both sides can be read as booleans
            bool isActualBool = TryToBool(actual, out bool actualBool);
            bool isExpectedBool = TryToBool(expected, out bool expectedBool);
            if (isActualBool && isExpectedBool)
            {
                return MatchComparable(actualBool, expectedBool, op);
            }

            // Numeric comparison when both sides can be read as numbers
            bool isActualNum = TryToDecimal(actual, out decimal actualNum);
            bool isExpectedNum = TryToDecimal(expected, out decimal expectedNum);
            if (isActualNum && isExpectedNum)
            {
                // Handle between operator
                if (condition.IsBetween)
                {
                    if (!condition.ExpectedNumber2.HasValue)
                        return false;
                    return actualNum >= expectedNum && actualNum <= condition.ExpectedNumber2.Value;
                }

                return MatchComparable(actualNum, expectedNum, op);
            }

            // String comparison
            string actualStr = actual as string ?? Convert.ToString(actual, CultureInfo.InvariantCulture);
            string expectedStr = expected as string ?? Convert.ToString(expected, CultureInfo.InvariantCulture);
            // LIKE uses StringValue when present, otherwise the expected text.
            string likeStr = condition.StringValue ?? expectedStr;

            StringComparison comparison = condition.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            // Handle IN operator
            if (condition.IsIn)
            {
                var invalues = condition.InValues;
                for (int i = 0; i < invalues.Length; i++)
                {
                    if (string.Equals(actualStr, invalues[i], comparison))
                        return op != MatchOperator.NotIn;
                }
                return op == MatchOperator.NotIn;
            }

            // Handle string 'like'
            if (condition.IsStringLike)
            {
                if (condition.CompiledRegex != null)
                {
                    return condition.CompiledRegex.IsMatch(actualStr) != (op == MatchOperator.NotRegX);
                }
                else
                {
                    return StringLike(actualStr, likeStr, op, comparison);
                }
            }

            // expectedStr is only null when Convert.ToString yields null, in which case likeStr is
            // tried instead.
            string compareStr = expectedStr ?? likeStr;
            int cmp = string.Compare(actualStr, compareStr, comparison);
            switch (op)
            {
                case MatchOperator.Eq: return cmp == 0;
                case MatchOperator.NotEq: return cmp != 0;
                case MatchOperator.Gt: return cmp > 0;
                case MatchOperator.GtEq: return cmp >= 0;
                case MatchOperator.Lt: return cmp < 0;
                case MatchOperator.LtEq: return cmp <= 0;
                default: return false;
            }
        }
    }
}
