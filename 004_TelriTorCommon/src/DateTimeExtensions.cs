/*
 * Formats dates with the invariant culture and adds extra format names. "{epoch}" and "{epochms}"
 * produce Unix timestamps in seconds or milliseconds through WebUtil. Formats of up to four
 * characters are first offered to StringHelper.GetSpecialDateFormat. Any other format, or a
 * special lookup that returns null, falls back to standard .NET formatting.
 */
using System;
using System.Globalization;

namespace TelriTor.Common
{
    public static class DateTimeExtensions
    {
        public static string ToStringInvariant(this DateTime dt, string format = null)
        {
            const string EPOCH_TIMESTAMP_FORMAT = "{epoch}";
            const string EPOCH_MILLSECOND_TIMESTAMP_FORMAT = "{epochms}";

            int epochFmtLen = EPOCH_TIMESTAMP_FORMAT.Length;
            int epochMsFmtLen = EPOCH_MILLSECOND_TIMESTAMP_FORMAT.Length;

            //{epoch} to Epoch format {epochms} for Epoch with millisceonds
            if (format != null && format.Length == epochFmtLen)
                if (format == EPOCH_TIMESTAMP_FORMAT)
                    return WebUtil.DateTimeToUnixEpochTimestamp(dt).ToString();

            if (format != null && format.Length == epochMsFmtLen)
                if (format == EPOCH_MILLSECOND_TIMESTAMP_FORMAT)
                    return WebUtil.DateTimeToUnixEpochTimestamp(dt, true).ToString();

            if (format != null)
            {
                // Short formats such as "yyyy" or "MM" try the special formatter first and fall
                // through when it returns null.
                if (format.Length <= 4)
                {
                    string res = StringHelper.GetSpecialDateFormat(dt, format);
                    if (res != null) return res;
                }
            }

            // A null format gives the invariant general pattern; for example, 5 Mar 2024 14:07
            // becomes "03/05/2024 14:07:00".
            return dt.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The epoch formats use dt.UtcDateTime and the special formats use dt.DateTime, which drops
        /// the offset, while the final fallback formats the full offset value.
        /// </summary>
        public static string ToStringInvariant(this DateTimeOffset dt, string format)
        {
            const string EPOCH_TIMESTAMP_FORMAT = "{epoch}";
            const string EPOCH_MILLSECOND_TIMESTAMP_FORMAT = "{epochms}";

            int epochFmtLen = EPOCH_TIMESTAMP_FORMAT.Length;
            int epochMsFmtLen = EPOCH_MILLSECOND_TIMESTAMP_FORMAT.Length;

            //{epoch} to Epoch format {epochms} for Epoch with millisceonds
            if (format != null && format.Length == epochFmtLen)
                if (format == EPOCH_TIMESTAMP_FORMAT)
                    return WebUtil.DateTimeToUnixEpochTimestamp(dt.UtcDateTime).ToString();

            if (format != null && format.Length == epochMsFmtLen)
                if (format == EPOCH_MILLSECOND_TIMESTAMP_FORMAT)
                    return WebUtil.DateTimeToUnixEpochTimestamp(dt.UtcDateTime, true).ToString();

            if (format != null)
            {
                if (format.Length <= 4)
                {
                    string res = StringHelper.GetSpecialDateFormat(dt.DateTime, format);
                    if (res != null) return res;
                }
            }

            return dt.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
