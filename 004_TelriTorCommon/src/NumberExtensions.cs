/*
 * Formats numbers with the invariant culture and clamps ints to bounds. A null or empty format
 * uses the type's default formatting. The clamp names name the bound they apply: Max caps a value
 * from above and Min raises it from below.
 */
using System.Globalization;

namespace TelriTor.Common
{
    public static class NumberExtensions
    {
        public static string ToStringInvariant(this int dt, string format = "")
        {
            if (string.IsNullOrEmpty(format))
                return dt.ToString(CultureInfo.InvariantCulture);
            else
                return dt.ToString(format, CultureInfo.InvariantCulture);

        }
        public static string ToStringInvariant(this long dt, string format = "")
        {
            if (string.IsNullOrEmpty(format))
                return dt.ToString(CultureInfo.InvariantCulture);
            else
                return dt.ToString(format, CultureInfo.InvariantCulture);
        }
        public static string ToStringInvariant(this decimal dt, string format = "")
        {
            if (string.IsNullOrEmpty(format))
                return dt.ToString(CultureInfo.InvariantCulture);
            else
                return dt.ToString(format, CultureInfo.InvariantCulture);
        }
        public static string ToStringInvariant(this double dt, string format = "")
        {
            if (string.IsNullOrEmpty(format))
                return dt.ToString(CultureInfo.InvariantCulture);
            else
                return dt.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the smaller of the two values, so 15.Max(10) is 10.
        /// </summary>
        public static int Max(this int i, int max)
        {
            if (i >= max)
                return max;
            else
                return i;
        }

        /// <summary>
        /// Returns the larger of the two values, so -3.Min(0) is 0.
        /// </summary>
        public static int Min(this int i, int min)
        {
            if (i <= min)
                return min;
            else
                return i;
        }

        /// <summary>
        /// The lower bound is applied first, then the upper. MinMax(15, 0, 10) gives Min 15, then
        /// Max 10. If min exceeds max, max wins: MinMax(5, 8, 6) gives 8, then 6.
        /// </summary>
        public static int MinMax(this int i, int min, int max)
        {
            return Max(Min(i,min),max);
        }

    }
}
