/*
 * Shared static helpers. They cover registry reads and writes under the current user's company and
 * product keys, date-range calculation, value assertions, parsing and rebuilding of "name=value;"
 * option strings, conversions that fall back to defaults, flattening of exception chains into
 * text, network credentials, and Windows version checks. Option strings go through
 * GetKeyValueLookup into a dictionary, which GetConnParameter reads. AddPair and
 * GetStringPairsFromLookup write the dictionary back, escaping the pair separator inside values so
 * a later parse restores it. AssertValue shortens values for its messages and hands Eq, NotEq and
 * the ordering operators to Compare, which tries number, then boolean, then date, then string. The
 * only shared state is the cached OS version text and the Windows 11 flag, both filled on first
 * use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Policy;
using System.Text;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using Microsoft.Win32;
using TelriTor.Common.ConsoleApp;
using TelriTor.Common.Data;
using TelriTor.Common.Text;
using TelriTor.Common.Util;
using TelriTor.Common.Web;


namespace TelriTor.Common
{
    public static partial class CommonUtil
    {


        /// <summary>
        /// AddPair writes this in place of the pair separator inside a value. GetKeyValueLookup
        /// turns "\x" plus ToHex(';'), that is "\x003B", back into ';'. This lets a value carry a
        /// semicolon through a write-and-parse round trip.
        /// </summary>
        public const string ESC_SEMI_COLON = @"\x003B";
        /// <summary>
        /// AddPair passes this to TrimEnd when the pair separator is the default ";".
        /// </summary>
        public static char[] SEMICOLON_CH_ARR = {';'};

        /// <summary>
        /// Placeholders for the connection's user name and password in bodies and headers.
        /// </summary>
        public const string NamedPlaceholder_User = "[$userid$]";
        public const string NamedPlaceholder_Pass = "[$password$]";

        /// <summary>
        /// Separator of connection-string pairs; the mask written instead of a hidden password;
        /// the new-line delimiter.
        /// </summary>
        public const string PropSeparator = ";";
        public const string PasswordTemplate = "********";
        public const string NEW_LINE = "\r\n";

        /// <summary>
        /// Separators of the pairs and of name and value in "name=value;name=value" lookups.
        /// </summary>
        public const string LOOKUP_VALUE_SEPERATOR = ";";
        public const string LOOKUP_NAME_SEPERATOR = "=";

        /// <summary>
        /// The record's values as one CSV line: each quoted, inner quotes doubled, null empty.
        /// </summary>
        public static string RecordToCsv(TelriTor.Common.Data.Record rec)
        {
            // Values are converted with the invariant culture, so numbers and dates do not depend
            // on the thread culture. For example, values a"b, null and 5 become "a""b","","5" with
            // no trailing line break.
            return string.Join(",", rec.Values.Select(v => "\"" + (v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture).Replace("\"", "\"\"")) + "\""));
        }

        /// <summary>
        /// Convert.ChangeType cannot target Nullable&lt;T&gt; directly, so a nullable target is
        /// converted to its underlying type first. For example, ConvertValue&lt;int?&gt;("42")
        /// yields 42 boxed as int?. The conversion uses the current culture.
        /// </summary>
        public static T ConvertValue<T>(string value)
        {
            // Get the type that was made nullable.
            Type valueType = Nullable.GetUnderlyingType(typeof(T));
            if (valueType != null)
            {
                // Nullable type.
                return (T) Convert.ChangeType(value, valueType);
            }

            // Not nullable.
            return (T) Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// This overload converts any IConvertible value, for example ConvertValue&lt;string,
        /// int&gt;(5) gives "5". It does not unwrap Nullable targets the way the string overload
        /// does.
        /// </summary>
        public static T ConvertValue<T, U>(U value) where U : IConvertible
        {
            return (T) Convert.ChangeType(value, typeof(T));
        }
        /// <summary>
        /// Adapts a result-less action to the generic overload below by returning null, so both
        /// share one retry loop.
        /// </summary>
        public static void RunWithRetry<TExtype>(Func<object> action, int maxRetry = 2, int waitSec = 10, string exMessageToCheck = "", string opName = "Operation", ILogger logger = null, string extramsg = "") where TExtype : Exception
        {
            RunWithRetry<object, TExtype>( () => { action(); return null; } , maxRetry , waitSec ,  exMessageToCheck ,opName ,logger ,extramsg );
        }

        /// <summary>
        /// Runs action, and again up to maxRetry times after waitSec seconds while it throws
        /// TExtype whose message contains exMessageToCheck (any message when that is empty). Other
        /// errors, and the last one, are thrown.
        /// </summary>
        public static T RunWithRetry<T, TExtype>(Func<T> action, int maxRetry = 2, int waitSec = 10, string exMessageToCheck = "", string opName = "Operation", ILogger logger = null, string extramsg = "") where TExtype : Exception
        {
            // The loop has no exit condition and ends only by return or throw. The variable
            // attempt counts retries already made, so with maxRetry 2 the action runs at most
            // three times.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return action();
                }
                catch (TExtype ex)
                {
                    // The exception is rethrown when the retries are used up, or when a message
                    // filter is set and the exception text does not contain it (case-insensitive).
                    // "throw;" keeps the original stack trace.
                    if (attempt >= maxRetry || (!string.IsNullOrEmpty(exMessageToCheck) && ex.Message.IndexOf(exMessageToCheck, StringComparison.OrdinalIgnoreCase) < 0))
                        throw;
                    // With the defaults, the warning reads like "Operation failed, retry 1 of 2 in
                    // 10 sec.  Error=..." and the attempt number shown is 1-based.
                    if (logger != null)
                        logger.FireWarning(string.Format("{0} failed, retry {1} of {2} in {3} sec. {4} Error={5}", opName, attempt + 1, maxRetry, waitSec, extramsg, ex.Message));
                    // This blocks the calling thread. A waitSec of 0 retries at once.
                    System.Threading.Thread.Sleep(waitSec * 1000);
                }
            }
        }

        /// <summary>
        /// Builds one "Name: value" line for each public instance property of the object's runtime
        /// type. A null property value prints as an empty string after the colon.
        /// </summary>
        public static string GetLogFor(object target)
        {
            // Each property getter is invoked here, so any exception a getter throws escapes this
            // method.
            var credentialProperties = from p in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                                       select new
                                       {
                                           Name = p.Name,
                                           Value = p.GetValue(target, null)
                                       };
            StringBuilder sb = new StringBuilder();
            foreach (var val in credentialProperties)
            {
                sb.Append(val.Name).Append(": ").Append(val.Value).AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Opens the key read-only under HKEY_CURRENT_USER. It returns false when the key is
        /// missing, or when settingName is given and that value is absent. An empty settingName
        /// checks only the key.
        /// </summary>
        public static bool IsRegistryEntryFound(string subKeyNameOrPath, string settingName = "")
        {
            // Window Shell Nodes
            RegistryKey rkRoot = Registry.CurrentUser.OpenSubKey(subKeyNameOrPath);
            if (rkRoot == null) return false;

            if (!String.IsNullOrEmpty(settingName))
            {
                if (rkRoot.GetValue(settingName) == null)
                    return false;
            }

            rkRoot.Close();
            return true;
        }

        /// <summary>
        /// Creates the company key under HKEY_CURRENT_USER when it is absent and returns its
        /// relative path, for use with the Registry* helpers below.
        /// </summary>
        public static string EnsureCompanyNode()
        {
            string coKeyPath = CommonUtil.RegistryGetCompanyKeyPath();

            RegistryCreateUserKeyIfMissing(coKeyPath);

            return coKeyPath;
        }
        /// <summary>
        /// The enum member's name becomes the product key segment.
        /// </summary>
        public static string EnsureProductNode(ProductCode app)
        {
            return EnsureProductNode(app.ToString());
        }
        /// <summary>
        /// Creates Software\&lt;company&gt;\&lt;product&gt; under HKEY_CURRENT_USER if it is
        /// missing, and returns that path.
        /// </summary>
        public static string EnsureProductNode(string app)
        {
            string prodKeyPath = RegistryGetProductKeyPath(app);

            RegistryCreateUserKeyIfMissing(prodKeyPath);

            return prodKeyPath;
        }




        /// <summary>
        /// CreateSubKey is used, so reading also creates a missing key. When the named value is
        /// absent, defaultValue is returned.
        /// </summary>
        public static object RegistryReadCurrentUser(string subKeyNameOrPath, string settingName, object defaultValue)
        {
            // CreateSubKey opens the key with write access. A null result leads to the exception
            // below.
            RegistryKey rkRoot = Registry.CurrentUser.CreateSubKey(subKeyNameOrPath);
            if (rkRoot == null)
                throw new Exception("Failed to load sub key :" + subKeyNameOrPath);


            object obj = rkRoot.GetValue(settingName, defaultValue);
            rkRoot.Close();

            return obj;
        }


        /// <summary>
        /// Paths are relative to HKEY_CURRENT_USER and nest as company, product, "Features",
        /// feature, for example Software\&lt;company&gt;\App\Features\Export.
        /// </summary>
        public static string RegistryGetCompanyKeyPath()
        {
            return "Software\\" + ProductConstants.COMPANY_CODE;
        }

        public static string RegistryGetProductKeyPath(string product)
        {
            return RegistryGetCompanyKeyPath() + @"\" + product;
        }

        public static string RegistryGetFeatureRootKeyPath(string product)
        {
            return RegistryGetProductKeyPath(product) + @"\Features";
        }
        public static string RegistryGetFeatureKeyPath(string product, string feature)
        {
            return RegistryGetFeatureRootKeyPath(product) + @"\" + feature;
        }

        /// <summary>
        /// Creates the Features key if it is missing, then lists its direct subkey names. The
        /// result is an empty array when no feature has been written.
        /// </summary>
        public static string[] RegistryGetFeatures(string product)
        {
            return Registry.CurrentUser.CreateSubKey(RegistryGetFeatureRootKeyPath(product)).GetSubKeyNames();
        }

        /// <summary>
        /// With safe left true, a null result from CreateSubKey is ignored. With safe false, it
        /// throws.
        /// </summary>
        public static void RegistryCreateUserKeyIfMissing(string subKeyNameOrPath, bool safe = true)
        {
            RegistryKey rkRoot = Registry.CurrentUser.CreateSubKey(subKeyNameOrPath);
            if (!safe && rkRoot == null)
                throw new Exception("Failed to load sub key :" + subKeyNameOrPath);
        }

        /// <summary>
        /// The second argument of DeleteSubKeyTree says whether to throw when the key is missing.
        /// So safe=true ignores a missing key, while other registry errors still propagate.
        /// </summary>
        public static void RegistryDeleteSubKey(string subKeyNameOrPath, bool safe = true)
        {
            Registry.CurrentUser.DeleteSubKeyTree(subKeyNameOrPath, !safe);
        }
        /// <summary>
        /// The key is opened writable because DeleteValue needs write access. With safe=true, both
        /// a missing key and a failed delete, such as an absent value, are silently ignored.
        /// </summary>
        public static void RegistryDeleteValue(string subKeyNameOrPath, string valueName, bool safe = true)
        {
            using (RegistryKey rkRoot = Registry.CurrentUser.OpenSubKey(subKeyNameOrPath,true))
            {
                if (rkRoot == null)
                {
                    if (safe) return;
                    throw new Exception("Failed to load sub key :" + subKeyNameOrPath);
                }
                try
                {
                    rkRoot.DeleteValue(valueName);
                }
                catch (Exception)
                {
                    if (!safe)
                        throw;
                }
            }

        }

        /// <summary>
        /// Creates the key when it is missing. SetValue infers the registry value kind from the
        /// object's type, for example string as a string value and int as a 32-bit number.
        /// </summary>
        public static void RegistryWriteCurrentUser(string subKeyNameOrPath, string settingName, object settingValue)
        {
            RegistryKey rkRoot = Registry.CurrentUser.CreateSubKey(subKeyNameOrPath);

            if (rkRoot == null)
                throw new Exception("Failed to load sub key :" + subKeyNameOrPath);

            rkRoot.SetValue(settingName, settingValue);
            rkRoot.Close();
        }


        /// <summary>
        /// Formats with the invariant culture. The default "yyyy-MM-dd" drops the time part, so an
        /// end of "now" prints as today's date.
        /// </summary>
        public static void GetDateRangeInString(DateRangeType rangeType, out string dtStart, out string dtEnd,string format= "yyyy-MM-dd")
        {
            DateTime dtStartInDateTime, dtEndInDateTime;
            CommonUtil.GetDateRange(rangeType, out dtStartInDateTime, out dtEndInDateTime);
            dtStart = dtStartInDateTime.ToStringInvariant(format);
            dtEnd = dtEndInDateTime.ToStringInvariant(format);
        }
        /// <summary>
        /// Works in local time. "To date" ranges end at the current moment. Closed past ranges end
        /// one second before the start of the next period, for example 23:59:59 on the previous
        /// day.
        /// </summary>
        public static void GetDateRange(DateRangeType rangeType, out DateTime dtStart, out DateTime dtEnd)
        {
            var currenttime = DateTime.Now;
            // Formatting today as yyyy-MM-dd and parsing it back gives today at 00:00. Every range
            // below is built from this midnight.
            var truncated = DateTime.ParseExact(currenttime.ToStringInvariant("yyyy-MM-dd"), "yyyy-MM-dd",CultureInfo.InvariantCulture);

            switch (rangeType)
            {
                // Custom gives the same range as Today, from midnight to now.
                case DateRangeType.Custom:
                    dtStart = truncated;
                    dtEnd = currenttime;
                    break;

                case DateRangeType.Today:
                    dtStart = DateTime.ParseExact(truncated.ToStringInvariant("yyyy-MM-dd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    dtEnd = currenttime;
                    break;

                // The range runs from yesterday 00:00:00 to yesterday 23:59:59, because the end is
                // today's midnight minus one second.
                case DateRangeType.Yesterday:
                    dtStart = DateTime.ParseExact(currenttime.AddDays(-1).ToStringInvariant("yyyy-MM-dd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    dtEnd = truncated.AddSeconds(-1);
                    break;

                // DayOfWeek counts from Sunday as 0, so weeks start on Sunday. On a Wednesday
                // three days are subtracted, and on a Sunday the start is today's midnight.
                case DateRangeType.WeekToDate:
                    dtStart = truncated.AddDays(-(int)truncated.DayOfWeek);
                    dtEnd = currenttime;
                    break;

                // Day is 1-based, so going back Day-1 days lands on the 1st. On the 17th, 16 days
                // are subtracted.
                case DateRangeType.MonthToDate:
                    dtStart = truncated.AddDays(1 - truncated.Day);
                    dtEnd = currenttime;
                    break;

                // Parsing the bare year with the "yyyy" format gives January 1 at 00:00 of that
                // year.
                case DateRangeType.YearToDate:
                    dtStart = DateTime.ParseExact("" + truncated.Year, "yyyy", CultureInfo.InvariantCulture);
                    dtEnd = currenttime;
                    break;

                // The range covers the previous Sunday-to-Saturday week, ending at 23:59:59 on the
                // Saturday before this week's Sunday.
                case DateRangeType.LastWeek:
                    var startlastweek = truncated.AddDays(-(int)truncated.DayOfWeek);
                    dtStart = startlastweek.AddDays(-7);
                    dtEnd = startlastweek.AddSeconds(-1);
                    break;

                // Stepping back one month from the 1st always lands on the 1st of the previous
                // month. The end is 23:59:59 on that month's last day.
                case DateRangeType.LastMonth:
                    var startthismonth = truncated.AddDays(1 - truncated.Day);
                    dtStart = startthismonth.AddMonths(-1);
                    dtEnd = startthismonth.AddSeconds(-1);
                    break;

                // The range covers January 1 of the previous year through 23:59:59 on December 31
                // of that year.
                case DateRangeType.LastYear:
                    var dbstartlastyear = DateTime.ParseExact("" + truncated.Year, "yyyy", CultureInfo.InvariantCulture);
                    dtStart = dbstartlastyear.AddYears(-1);
                    dtEnd = dbstartlastyear.AddSeconds(-1);
                    break;

                // The "Last N days" ranges include today, so the start goes back N-1 days.
                // Last7Days on a Wednesday starts at midnight on the previous Thursday.
                case DateRangeType.Last7Days:
                    dtStart = truncated.AddDays(-6);
                    dtEnd = currenttime;
                    break;

                case DateRangeType.Last10Days:
                    dtStart = truncated.AddDays(-9);
                    dtEnd = currenttime;
                    break;

                case DateRangeType.Last15Days:
                    dtStart = truncated.AddDays(-14);
                    dtEnd = currenttime;
                    break;

                case DateRangeType.Last30Days:
                    dtStart = truncated.AddDays(-29);
                    dtEnd = currenttime;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Unknown DateRangeType");
            }
        }


        /// <summary>
        /// Discards the failure text. With throwEx false it reports a mismatch only through the
        /// return value.
        /// </summary>
        public static bool AssertValue(string msg, MatchOperator op, object valueExpected, object valueActual, bool throwEx, bool ignoreCase = false)
        {
            string errMsg = "";
            return AssertValue(msg, op, valueExpected, valueActual, throwEx, out errMsg, ignoreCase);
        }

        /// <summary>
        /// A mismatch never throws here; the text comes back in errMsg. Unsupported comparisons in
        /// Compare, or a malformed Between range, can still throw.
        /// </summary>
        public static bool AssertValue(string msg, MatchOperator op, object valueExpected, object valueActual, out string errMsg, bool ignoreCase = false)
        {
            return AssertValue(msg, op, valueExpected, valueActual, false, out errMsg, ignoreCase);
        }


        /// <summary>
        /// Shared core of both public overloads. On success errMsg is set to empty; on failure it
        /// holds "Asset Fail [msg] Expected &lt;op&gt; &lt;expected&gt; Actual =&gt;
        /// &lt;actual&gt;".
        /// </summary>
        private static bool AssertValue(string msg, MatchOperator op, object valueExpected, object valueActual, bool throwEx, out string errMsg, bool ignoreCase = false)
        {
            // These copies are shortened to 100 characters plus "..." when longer. They feed the
            // failure messages, and the Between and In checks compare against them rather than the
            // original objects.
            String valActualTrimmed = valueActual as string, valExpectedTrimmed = valueExpected as string;

            if (valueExpected != null)
            {
                valExpectedTrimmed = valueExpected.ToString();
                if (valExpectedTrimmed.Length > 100)
                {
                    valExpectedTrimmed = valExpectedTrimmed.Left(100) + "...";
                }
            }
            else
            {
                // Null is replaced by an empty string so the ToString calls in the cases below do
                // not throw. A null expected value therefore matches an empty actual value.
                valueExpected = string.Empty;
            }

            if (valueActual != null)
            {
                valActualTrimmed = valueActual.ToString();
                if (valActualTrimmed.Length > 100)
                {
                    valActualTrimmed = valActualTrimmed.Left(100) + "...";
                }
            }
            else
            {
                valueActual = string.Empty;
            }


            // This option applies to Contains, StartsWith, EndsWith, In and NotIn. For Eq and
            // NotEq, ignoreCase is passed on to Compare instead.
            var cmpOpt = ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.Ordinal;

            switch (op)
            {
                case MatchOperator.Eq:

                    //Fix for auto convert true to True which fails to match
                    if (valueActual is Boolean)
                    {
                        // Boolean's ToString gives "True", so both sides are lower-cased to let an
                        // expected string "true" match an actual true. Both then reach Compare as
                        // strings.
                        valueActual = valueActual.ToString().ToLowerInvariant();
                        valueExpected = valueExpected.ToString().ToLowerInvariant();
                    }

                    // The actual value is passed first, so the comparison reads as "actual op
                    // expected".
                    if (!Compare(valueActual, valueExpected, op, ignoreCase))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual => {2} ", msg, op, valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;



                case MatchOperator.NotEq:
                    if (!Compare(valueActual, valueExpected, op, ignoreCase))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual => {2} ", msg, op,  valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                // Gt, GtEq, Lt and LtEq succeed when "actual op expected" holds. For example, Gt
                // with expected 5 passes for actual 7. Their messages show the untrimmed actual
                // value.
                case MatchOperator.Gt:
                    if (!Compare(valueActual, valueExpected, op))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2} ", msg, op,  valueActual, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;


                case MatchOperator.GtEq:
                    if (!Compare(valueActual, valueExpected, op))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2} ", msg, op,  valueActual, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                case MatchOperator.Lt:
                    if (!Compare(valueActual, valueExpected, op))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual => {2} ", msg, op,  valueActual, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                case MatchOperator.LtEq:
                    if (!Compare(valueActual, valueExpected, op))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual => {2} ", msg, op,  valueActual, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                // This is a substring search. An empty expected value always passes because
                // IndexOf of "" is 0, so the same input always fails NotContains.
                case MatchOperator.Contains:
                    if (valueActual.ToString().IndexOf(valueExpected.ToString(), cmpOpt) < 0)
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                case MatchOperator.NotContains:
                    if (valueActual.ToString().IndexOf(valueExpected.ToString(), cmpOpt) >= 0)
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;


                // The expected value is used as the pattern and tested against the actual text.
                // With ignoreCase, the case-insensitive matcher is chosen.
                case MatchOperator.RegX:
                    Func<string, string, bool> func = RegxHelper.IsMatch;

                    if (ignoreCase)
                        func = RegxHelper.IsMatchCaseInsensetive;

                    if (!func(valueActual.ToString(), valueExpected.ToString()))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                case MatchOperator.NotRegX:
                    Func<string, string, bool> func2 = RegxHelper.IsMatch;

                    if (ignoreCase)
                        func2 = RegxHelper.IsMatchCaseInsensetive;

                    if (func2(valueActual.ToString(), valueExpected.ToString()))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                case MatchOperator.StartsWith:
                    if (!valueActual.ToString().StartsWith(valueExpected.ToString(), cmpOpt))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);

                        return false;
                    }
                    break;


                case MatchOperator.EndsWith:
                    if (!valueActual.ToString().EndsWith(valueExpected.ToString(), cmpOpt))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                case MatchOperator.Between:
                    // The expected value has the form "low..high" or "low...high". The search
                    // starts at index 1, so a separator in the very first position is not used.
                    // For "10..20", i is 2, the left part is "10" and the right part is "20" once
                    // its leading dots are trimmed.
                    int i = valExpectedTrimmed.IndexOf("...", 1);
                    if (i < 0)
                    {
                        i = valExpectedTrimmed.IndexOf("..", 1);
                        if (i < 0)
                            throw new Exception("Invalid value" + valExpectedTrimmed);
                    }

                    string left = valExpectedTrimmed.Substring(0, i);
                    string right = valExpectedTrimmed.Substring(i).TrimStart('.');

                    DateTime date;
                    // If the lower bound parses as a date in the current culture, all three values
                    // are parsed as dates. Otherwise they are converted to doubles. Both bounds
                    // are inclusive, so "1..5" accepts 5.
                    if (DateTime.TryParse(left, out date))
                    {
                        DateTime dtVal1 = DateTime.Parse(left);
                        DateTime dtVal2 = DateTime.Parse(right);
                        DateTime dtActualVal = DateTime.Parse(valActualTrimmed);
                        if (!(dtActualVal >= dtVal1 && dtActualVal <= dtVal2))
                        {
                            errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                            if (throwEx)
                                throw new Exception(errMsg);
                            return false;
                        }
                    }
                    else
                    {
                        double val1 = Convert.ToDouble(left);
                        double val2 = Convert.ToDouble(right);
                        double actualVal = Convert.ToDouble(valueActual);
                        if (!(actualVal >= val1 && actualVal <= val2))
                        {
                            errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                            if (throwEx)
                                throw new Exception(errMsg);
                            return false;
                        }
                    }
                    break;

                case MatchOperator.In:
                    // The expected value is a comma-separated list. Each item is unescaped and
                    // must equal the whole actual text. "a,b,c" with actual "B" passes only when
                    // ignoreCase is set.
                    if (!valueExpected.ToString().Split(',').Any(v => v.ReplaceCustomEscapeSeq().Equals(valActualTrimmed, cmpOpt)))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                case MatchOperator.NotIn:
                    if (valueExpected.ToString().Split(',').Any(v => v.ReplaceCustomEscapeSeq().Equals(valActualTrimmed, cmpOpt)))
                    {
                        errMsg = string.Format("Asset Fail [{0}] Expected {1} {3} Actual =>  {2}", msg, op,  valActualTrimmed, valExpectedTrimmed);
                        if (throwEx)
                            throw new Exception(errMsg);
                        return false;
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException("op");

            }

            // Only reached when the chosen check passed.
            errMsg = string.Empty;
            return true;
        }


        /// <summary>
        /// Shared by AssertValue, and usable alone, with the left value as the actual value. Eq and
        /// NotEq try number, boolean, date and string in that order. The ordering operators accept
        /// only numbers and dates and throw for anything else. leftVal must not be null.
        /// </summary>
        public static bool Compare(object leftVal, object rightVal, MatchOperator op, bool ignoreCase = false)
        {
            double dblLeft, dblRight;
            DateTime dtLeft, dtRight;
            switch (op)
            {
                case MatchOperator.Eq:
                    // Numbers compare by value only when both sides are numeric, so "10" equals
                    // 10.0. If only the left side is numeric, the method falls through to the
                    // later checks.
                    if (IsNumeric(leftVal, out dblLeft))
                        if (IsNumeric(rightVal, out dblRight))
                            return dblLeft == dblRight;
                        

                    // When the left value is a bool, the right side goes through
                    // Convert.ToBoolean. A string such as "yes" makes that call throw
                    // FormatException.
                    if (leftVal is Boolean)
                        return Convert.ToBoolean(leftVal) == Convert.ToBoolean(rightVal);

                    // Dates are tried only after numbers, so text that parses as both is compared
                    // numerically.
                    if (IsDate(leftVal, out dtLeft) && IsDate(rightVal, out dtRight))
                        return dtLeft == dtRight;

                    if(ignoreCase){
                        leftVal = leftVal.ToString().ToLowerInvariant();
                        rightVal = rightVal.ToString().ToLowerInvariant();
                    }

                    // The final fallback is ordinal string equality after the optional
                    // lower-casing.
                    return leftVal.ToString() == rightVal.ToString();

                case MatchOperator.NotEq:

                    if (IsNumeric(leftVal, out dblLeft) && IsNumeric(rightVal, out dblRight))
                        return dblLeft != dblRight;

                    if (leftVal is Boolean)
                        return Convert.ToBoolean(leftVal) != Convert.ToBoolean(rightVal);

                    if (IsDate(leftVal, out dtLeft))
                        if (IsDate(rightVal, out dtRight))
                            return dtLeft != dtRight;

                    if (ignoreCase)
                    {
                        leftVal = leftVal.ToString().ToLowerInvariant();
                        rightVal = rightVal.ToString().ToLowerInvariant();
                    }

                    return leftVal.ToString() != rightVal.ToString();

                case MatchOperator.Gt:


                    // Only the left value is tested for being numeric. The right value is
                    // converted with the invariant culture and throws FormatException when it is
                    // not a number. The same pattern repeats for GtEq, Lt and LtEq.
                    if (IsNumeric(leftVal, out dblLeft))
                        return dblLeft > Convert.ToDouble(rightVal, CultureInfo.InvariantCulture);

                    if (IsDate(leftVal, out dtLeft) && IsDate(rightVal, out dtRight))
                        return dtLeft > dtRight;

                    // Reached when the left value is neither numeric nor a date pair. The message
                    // names the left value's runtime type.
                    throw new Exception("Unsupported value type for comparison '" + op + "'. Datatype => " + leftVal.GetType().Name);



                case MatchOperator.GtEq:


                    if (IsNumeric(leftVal, out dblLeft))
                        return dblLeft >= Convert.ToDouble(rightVal, CultureInfo.InvariantCulture);

                    if (IsDate(leftVal, out dtLeft) && IsDate(rightVal, out dtRight))
                        return dtLeft >= dtRight;


                    throw new Exception("Unsupported value type for comparison '" + op + "'. Datatype => " + leftVal.GetType().Name);


                case MatchOperator.Lt:


                    if (IsNumeric(leftVal, out dblLeft))
                        return dblLeft < Convert.ToDouble(rightVal, CultureInfo.InvariantCulture);

                    if (IsDate(leftVal, out dtLeft) && IsDate(rightVal, out dtRight))
                        return dtLeft < dtRight;


                    throw new Exception("Unsupported value type for comparison '" + op + "'. Datatype => " + leftVal.GetType().Name);




                case MatchOperator.LtEq:


                    if (IsNumeric(leftVal, out dblLeft))
                        return dblLeft <= Convert.ToDouble(rightVal, CultureInfo.InvariantCulture);

                    if (IsDate(leftVal, out dtLeft))
                        if (IsDate(rightVal, out dtRight))
                            return dtLeft <= dtRight;


                    throw new Exception("Unsupported value type for comparison '" + op + "'. Datatype => " + leftVal.GetType().Name);



                default:
                    throw new ArgumentOutOfRangeException("op");
            }

        }



        /// <summary>
        /// Tries basename1, basename2 and so on, and returns the first name not in the list, so the
        /// bare basename is never returned. With "Col1" and "Col2" taken, basename "Col" gives
        /// "Col3". List.Contains compares ordinally, so "col1" does not block "Col1".
        /// </summary>
        public static string GetUniqueName(List<string> names, string basename)
        {
            var uniqueNumber = 0;
            string uniqueName;
            bool found;
            do
            {
                uniqueNumber++;
                uniqueName = basename + uniqueNumber;
                found = names.Contains(uniqueName);
            } while (found);


            return uniqueName;
        }

        /// <summary>
        /// Parses a hex digit string into bytes, two digits per byte, for example "0A1B" gives
        /// {0x0A, 0x1B}. Non-hex input makes Parse throw.
        /// </summary>
        public static byte[] GetStringToBytes(string value)
        {
            SoapHexBinary shb = SoapHexBinary.Parse(value);
            return shb.Value;
        }





        /// <summary>
        /// Reverse of GetStringToBytes, with two hex digits per byte, so {10, 27} gives "0A1B".
        /// </summary>
        public static string GetBytesToString(byte[] value)
        {
            SoapHexBinary SoapHexBinary = new SoapHexBinary(value);
            return SoapHexBinary.ToString();
        }


        /// <summary>
        /// "D" gives the 36-character dashed form and "N" the 32 digits without dashes. When
        /// compact is true, the format is ignored.
        /// </summary>
        public static string NewGuid(bool compact, bool showDash)
        {
            if (showDash)
                return NewGuid(compact, "D");

            return NewGuid(compact, "N");
        }

        /// <summary>
        /// Compact output comes from the implicit conversion to ShortGuid and that type's ToString.
        /// Otherwise the standard Guid format string applies.
        /// </summary>
        public static string NewGuid(bool compact, string format = "D")
        {
            Guid uuid = Guid.NewGuid();
            if (compact)
            {
                //Convert GUID to COMPACT String
                ShortGuid uuidShortGuid = uuid;
                return uuidShortGuid.ToString();
            }

            //Convert GUID to Normal String
            return uuid.ToString(format);
        }


        /// <summary>
        /// Returns milliseconds. A numeric value with suffix s, m, h or d is scaled: "90s" gives
        /// 90000, "5m" gives 300000, "2h" gives 7200000, "1d" gives 86400000. Text with any other
        /// ending is either handled by the date branch below or falls back to the default.
        /// </summary>
        public static long ParsePeriod(string period, long defaultPeriodMs = 0)
        {
            long durationSecs = 0;


            // Replace strips every occurrence of the suffix letter before Convert.ToInt32, which
            // throws when the rest is not an integer. The four suffix checks are exclusive because
            // a string ends in only one character.
            if (period.EndsWith("s"))
            {
                durationSecs = Convert.ToInt32(period.Replace("s", ""));
            }
            if (period.EndsWith("m"))
            {
                durationSecs = Convert.ToInt32(period.Replace("m", "")) * 60;
            }
            if (period.EndsWith("h"))
            {
                durationSecs = Convert.ToInt32(period.Replace("h", "")) * 3600;
            }
            if (period.EndsWith("d"))
            {
                durationSecs = Convert.ToInt32(period.Replace("d", "")) * 24 * 60 * 60;
            }

            // Computed in long after the seconds are known, so large day counts do not overflow
            // int.
            long durationMilSecs = durationSecs * 1000;

            //Use dirty trick to use datetime is input like pipeline->time->15/10/2014 10:12
            if (period.Contains(":") || period.Contains("/") || period.Contains(@"\") || period.Contains("-"))
            {
                // Any value containing ':', '/', '\' or '-' is parsed as a point in time in the
                // current culture, and that overrides the suffix result. A trailing 'Z' is removed
                // before parsing and makes the distance be measured from UtcNow instead of local
                // now.
                DateTime dt = DateTime.Parse(period.TrimEnd('Z'));
                TimeSpan ts1;
                if (period.EndsWith("Z"))
                    ts1 = DateTime.UtcNow - dt;
                else
                    ts1 = DateTime.Now - dt;

                // Math.Abs makes past and future times both yield a positive distance.
                durationMilSecs = Math.Abs((long)ts1.TotalMilliseconds);
            }
            
            // A result of zero, from "0s" or an unrecognised ending, is replaced by
            // defaultPeriodMs.
            if (durationMilSecs == 0)
                durationMilSecs = defaultPeriodMs;

            return durationMilSecs;
        }


        /// <summary>
        /// One day, 2 h, 3 min, 4 s and 5 ms prints as "1.02:03:04.05". Milliseconds use at least
        /// two digits, so 123 ms shows as "123".
        /// </summary>
        public static string FormatTimeSpan(TimeSpan ts)
        {
            if (ts.Days > 0)
                return string.Format("{0}.{1:00}:{2:00}:{3:00}.{4:00}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);

            return string.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);
        }

        /// <summary>
        /// Formatting is left entirely to FileHelper.ToSize.
        /// </summary>
        public static string FormatFileSize(long bytes)
        {
            return FileHelper.ToSize(bytes);


        }


        /// <summary>
        /// Both null and empty strings throw ArgumentNullException under paramName. Whitespace-only
        /// text passes.
        /// </summary>
        public static void AssertNotNullOrEmpty(string paramName, string value)
        {
            AssertNotNull(paramName, value);
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(paramName);
            }
        }

        public static void AssertNotNull(string paramName, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }

        /// <summary>
        /// Both bounds are inclusive. The messages come from the SH resource strings, formatted
        /// with the invariant culture using the name and the violated bound.
        /// </summary>
        internal static void AssertInRange<T>(string name, T value, T minimum, T maximum) where T : IComparable
        {
            if (value.CompareTo(minimum) < 0)
            {
                throw new ArgumentOutOfRangeException(name, string.Format(CultureInfo.InvariantCulture, SH.CommonUtil_Value_must_be_greater_than_or_equal_to, name, minimum));
            }

            if (value.CompareTo(maximum) > 0)
            {
                throw new ArgumentOutOfRangeException(name, string.Format(CultureInfo.InvariantCulture, SH.CommonUtil_Value_must_be_less_than_or_equal_to, name, maximum));
            }
        }

        /// <summary>
        /// Checks only the lower bound, inclusive, with the same message as AssertInRange.
        /// </summary>
        internal static void AssertMin<T>(string name, T value, T minimum) where T : IComparable
        {
            if (value.CompareTo(minimum) < 0)
            {
                throw new ArgumentOutOfRangeException(name, string.Format(CultureInfo.InvariantCulture, SH.CommonUtil_Value_must_be_greater_than_or_equal_to, name, minimum));
            }
        }
        /// <summary>
        /// Writes to standard error rather than standard output, so the text stays visible when
        /// standard output is redirected.
        /// </summary>
        [Obsolete("Use ConsoleUtil.WriteError instead")]
        // Writes an error message to the console with coloring.
        public static void ConsoleWriteError(string msg)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.Error.WriteLine(msg);
            Console.ResetColor();
        }

        /// <summary>
        /// This and the overloads below only forward to ConsoleUtil.
        /// </summary>
        [Obsolete("Use ConsoleUtil.WriteLine instead")]
        public static void ConsoleWriteLine(string msg, ConsoleColor color)
        {
            ConsoleUtil.WriteLine(msg, color);
        }
        [Obsolete("Use ConsoleUtil.Write method instead")]
        public static void ConsoleWrite(string msg, ConsoleColor color)
        {
            ConsoleUtil.Write(msg, color);
        }

        [Obsolete("Use ConsoleUtil.WriteLine method instead")]
        public static void ConsoleWriteLine(string msg)
        {
            ConsoleUtil.WriteLine(msg);
        }

        [Obsolete("Use ConsoleUtil.Write instead")]
        public static void ConsoleWrite(string msg)
        {
            ConsoleUtil.Write(msg);
        }

        /// <summary>
        /// Parses the whole connection string on each call with case-insensitive, lower-cased keys,
        /// then looks the parameter up. A missing parameter returns defaultValue's text.
        /// </summary>
        public static string GetConnParameter(string connectionString, string parameter, object defaultValue, List<string> optionsToSkipValueTrim = null)
        {
            Dictionary<string, string> conLookup = GetKeyValueLookup(connectionString, ";", optionsToSkipValueTrim: optionsToSkipValueTrim);


            return GetConnParameter(conLookup,parameter,defaultValue,false ,optionsToSkipValueTrim);
        }

        /// <summary>
        /// Lower-cases the parameter before lookup, so the dictionary must hold lower-case keys, as
        /// GetKeyValueLookup produces when caseSensitive is false. A null default becomes "".
        /// </summary>
        private static string GetConnParameterInternal(Dictionary<string, string> lookup, string parameter, object defaultValue, bool returnDefaultIfEmpty = false, List<string> optionsToSkipValueTrim = null)
        {
            if (defaultValue == null)
                defaultValue = String.Empty;

            parameter = parameter.ToLowerInvariant();

            if (lookup.ContainsKey(parameter))
            {
                var val = lookup[parameter];

                // Values are trimmed unless the parameter exactly matches, ignoring case, an entry
                // in optionsToSkipValueTrim. This keeps spaces in values such as a password.
                if (optionsToSkipValueTrim != null)
                {
                    var found = false;
                    foreach (var s in optionsToSkipValueTrim)
                    {
                        if (s.Equals(parameter, StringComparison.OrdinalIgnoreCase))
                        {
                            found = true; break;
                        }
                    }

                    if (!found)
                        val = val.Trim();
                }
                else
                {
                    val = val.Trim();
                }


                // Without this flag, a key that is present but blank returns "" rather than the
                // default.
                if (returnDefaultIfEmpty)
                {
                    if (string.IsNullOrEmpty(val))
                        return defaultValue.ToString();
                }
                return val;
            }
            else
            {
                return defaultValue.ToString();
            }
        }
                 

        /// <summary>
        /// Takes an already parsed lookup, so repeated reads avoid reparsing the string.
        /// </summary>
        public static string GetConnParameter(Dictionary<string, string> lookup, string parameter, object defaultValue,bool returnDefaultIfEmpty =false ,List<string> optionsToSkipValueTrim = null)
        {                            
            return GetConnParameterInternal(lookup, parameter, defaultValue, returnDefaultIfEmpty, optionsToSkipValueTrim);
        }

        /// <summary>
        /// Keeps key casing, so later lookups must match case exactly. A segment without '=' throws
        /// whenever the input contains '=' anywhere.
        /// </summary>
        public static Dictionary<string, string> GetConnectionStringLookupCaseSensitive(string connectionString, bool keepEmpty = false)
        {
            return GetKeyValueLookup(connectionString, pairSplitChar: ";", kvSplitChar: "=", throwIfMissingVal: true, caseSensitive: true, treatSepAsString: false, escapeSeqChars: null, hasLabel: true, sortByProp: false, sortDesc: false, renameDups: false, keepEmpty: keepEmpty);
        }

        /// <summary>
        /// Keys are lower-cased. When a key repeats, the first occurrence wins and later ones are
        /// skipped.
        /// </summary>
        public static Dictionary<string, string> GetConnectionStringLookup(string connectionString)
        {
            return GetKeyValueLookup(connectionString, pairSplitChar: ";", kvSplitChar: "=", throwIfMissingVal: true, caseSensitive: false, treatSepAsString: false, escapeSeqChars: null, hasLabel: true, sortByProp: false, sortDesc: false, renameDups: false, keepEmpty: false);
        }
        /// <summary>
        /// With hasLabel false, a segment without '=' does not throw; it is stored with the segment
        /// text as both key and value.
        /// </summary>
        public static Dictionary<string, string> GetStringLookup(string connectionString)
        {
            return GetKeyValueLookup(connectionString, pairSplitChar: ";", kvSplitChar: "=", throwIfMissingVal: true, caseSensitive: false, treatSepAsString: false, escapeSeqChars: null, hasLabel: false, sortByProp: false, sortDesc: false, renameDups: false, keepEmpty: false);
        }

        /// <summary>
        /// Appends "prop=val" to str and always leaves one trailing separator. Starting from
        /// "a=1;", adding prop "b" with value "x;y" gives "a=1;b=x\x003By;". A null value gives
        /// "b=;". Passing escstr null turns off the escaping.
        /// </summary>
        public static void AddPair(ref string str, string prop, object valObj, string pairSplitChar = ";", string kvSplitChar = "=", string escstr = ESC_SEMI_COLON)
        {
            string val = string.Empty;
            if (valObj != null)
            {
                val = valObj.ToString();
            }

            if (escstr != null)
            {
                if (val.Contains(pairSplitChar))
                {
                    val = val.Replace(pairSplitChar, escstr);
                }
            }

            // TrimEnd removes every trailing separator character, so "a=1;;" becomes "a=1" before
            // the new pair and its separators are added.
            if (str.EndsWith(pairSplitChar))
            {
                str = pairSplitChar == ";" ? str.TrimEnd(SEMICOLON_CH_ARR) : str.TrimEnd(pairSplitChar.ToCharArray());
            }

            if (string.IsNullOrEmpty(str))
            {
                str = str + prop + kvSplitChar + val + pairSplitChar;
            }
            else
            {
                str = str + pairSplitChar + prop + kvSplitChar + val + pairSplitChar;
            }
        }

        /// <summary>
        /// Rebuilds a pair string by calling AddPair for each entry in the dictionary's enumeration
        /// order. {a:1, b:2} gives "a=1;b=2;". A null or empty lookup gives "".
        /// </summary>
        public static string GetStringPairsFromLookup(Dictionary<string, string> lookup, string pairSplitChar = ";", string kvSplitChar = "=", bool trimLast = true, string escstr = ESC_SEMI_COLON)
        {
            var itemCount = 0;

            var str = string.Empty;

            if(lookup==null || lookup.Count==0)
            {
                return str;
            }

            foreach (var item in lookup)
            {
                // AddPair escapes the pair separator inside each value, so GetKeyValueLookup can
                // restore it later.
                AddPair(ref str, item.Key, item.Value, pairSplitChar, kvSplitChar, escstr: escstr);

                if (itemCount != lookup.Count || trimLast) continue;
                // else add last one
                str = str + pairSplitChar;
            }

            return str;
        }

        /// <summary>
        /// Trims both ends of the value unless the key contains one of the skip options as a
        /// substring, ignoring case. In that case only leading whitespace is removed, because
        /// TrimStart with an empty array trims whitespace. With skip list {"password"}, key
        /// "Password" and value " ab " become "ab ".
        /// </summary>
        private static string GetTrimmedValue(string key, string val, List<string> optionsToSkipValueTrim, bool ltrim=true)
        {
            // With no skip list, every value is fully trimmed.
            if (optionsToSkipValueTrim == null)
                return val.Trim();

            foreach (var s in optionsToSkipValueTrim)
            {
                var keyCheck = key;
                if (!ltrim)
                {
                    keyCheck = key.TrimStart(new char[0]);
                }
                else
                {
                    keyCheck = key.Trim();
                }

                // This is a substring test, unlike the exact match in GetConnParameterInternal, so
                // "pass" also covers a key "password".
                if (keyCheck.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return val.TrimStart(new char[0]);
                }
            }
            return val.Trim();
        }


        /// <summary>
        /// Central parser. It splits the input into segments, splits each segment at its first
        /// kvSplitChar, trims, applies case folding and duplicate handling, unescapes the
        /// separator, and optionally sorts. A null input yields an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> GetKeyValueLookup(string inputData, string pairSplitChar = ";", string kvSplitChar = "=", bool throwIfMissingVal = true, bool caseSensitive = false, bool treatSepAsString = false, Dictionary<string,string> escapeSeqChars = null, bool hasLabel = true, bool sortByProp=false, bool sortDesc=false,bool renameDups=false, bool keepEmpty=false, List<string> optionsToSkipValueTrim = null)
        {

            if (inputData != null)
            {
                // If the whole input has no kvSplitChar, it is treated as a plain list: "a;b;c"
                // becomes {a:a, b:b, c:c} instead of throwing for missing values.
                if (!inputData.Contains(kvSplitChar))
                    hasLabel = false;

            }


            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (inputData == null) return dict;

            String[] vals;

            var cnt = 0;
            // Empty segments, such as those from ";;" or a trailing separator, are dropped, except
            // for unlabeled input with keepEmpty set.
            StringSplitOptions splitOption = keepEmpty && !hasLabel ? StringSplitOptions.None : StringSplitOptions.RemoveEmptyEntries;
            // In char mode every character of pairSplitChar is a separator on its own, so "||"
            // splits on each '|'. treatSepAsString splits only on the whole string.
            if (treatSepAsString)
                vals = inputData.Split(new string[] { pairSplitChar }, splitOption);
            else
                vals = inputData.Split(pairSplitChar.ToCharArray(), splitOption);


            foreach (String str in vals)
            {
                string val = string.Empty;
                string key, key2;
                // For a segment without kvSplitChar, the key is the trimmed segment. The value is
                // that same text for unlabeled input, and "" otherwise. With throwIfMissingVal
                // false, "a=1;flag" becomes {a:"1", flag:""}.
                if (!str.Contains(kvSplitChar))
                {
                    if (throwIfMissingVal && hasLabel) throw new Exception("Invalid connection string format. Missing value for option '" + str + "'.");

                    if (caseSensitive)
                    {
                        key = GetTrimmedValue(key: str, val:str, null, true);
                    }
                    else
                    {
                        key = GetTrimmedValue(key: str, val: str, null, true).ToLowerInvariant();
                    }

                    if (!hasLabel)
                    {
                        val = GetTrimmedValue(key: str, val: str, null, true);
                    }
                }
                else
                {
                    // Only the first kvSplitChar divides key from value, so "pwd=a=b" gives key
                    // "pwd" and value "a=b".
                    var pos = str.IndexOf(kvSplitChar, StringComparison.Ordinal);
                    String keyStr = str.Substring(0, pos);
                    keyStr = keyStr.Trim();
                    val = str.Substring(pos + 1);

                    // Value trimming is controlled by optionsToSkipValueTrim through
                    // GetTrimmedValue. Keys are always fully trimmed.
                    val = GetTrimmedValue(key: keyStr, val: val, optionsToSkipValueTrim, true);

                    if (caseSensitive)
                    {
                        key = keyStr;
                    }
                    else
                    {
                        key = keyStr.ToLowerInvariant();
                    }
                }


                // Without renameDups, the first occurrence of a key wins and later ones are
                // dropped silently.
                if (!caseSensitive)
                {
                    if (!renameDups && DataHelper.ContainsKeyCI(dict, key))
                        continue;
                }
                else
                {
                    if (!renameDups && dict.ContainsKey(key))
                        continue;
                }


                // Caller-supplied escapes are replaced before the separator unescape below.
                if (escapeSeqChars != null)
                {
                    val = StringHelper.ReplaceCustomEscapeSeq(val, escapeSeqChars);
                }

                // The fallback stays in place when ToHex throws for a separator above code 255.
                // For ';' it becomes "003B", so "\x003B" in upper or lower case is turned back
                // into ';'. Multi-character separators are never unescaped.
                key2 = @"\x3B";
                if (pairSplitChar.Length == 1)
                {
                    try
                    {
                        key2 = ToHex(pairSplitChar.First()); //Only works for single char
                    }
                    catch (Exception)
                    {
                    }
                    if (val != null && (val.IndexOf(key2, StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        val =
                            val.Replace(@"\x" + key2, pairSplitChar)
                               .Replace(@"\x" + key2.ToUpperInvariant(), pairSplitChar);
                    }
                }


                // With renameDups, a repeated key gets "-N", where N counts every rename made in
                // this call: "a=1;a=2;a=3" becomes {a:1, a-1:2, a-2:3}.
                if (renameDups && dict.ContainsKey(key))
                {
                    cnt=cnt+1;

                    dict.Add(key + "-" + cnt.ToString(CultureInfo.InvariantCulture), val);
                }
                else
                {
                    dict.Add(key, val);
                }




            }
            // Sorting uses the default culture-aware string comparer, reversed when sortDesc is
            // set. The sorted pairs are copied into a new Dictionary for the return value.
            if (sortByProp)
            {
                ReverseComparer<string> rc = new ReverseComparer<string>(Comparer<string>.Default);

                SortedDictionary<string, string> sortedDictionary = null;
                if (sortDesc)
                    sortedDictionary = new SortedDictionary<string, string>(dict, rc);
                else
                    sortedDictionary = new SortedDictionary<string, string>(dict);

                return sortedDictionary.ToDictionary(a => a.Key, a => a.Value);
            }
            

            return dict;
        }


        /// <summary>
        /// Parses like GetKeyValueLookup but returns every pair in input order, including repeated
        /// keys. Keys are case-sensitive by default, and there is no sorting, renaming or duplicate
        /// skipping.
        /// </summary>
        public static List<KeyValuePair<string,string>> GetKeyValueLookupAsList(string inputData, string pairSplitChar = ";", string kvSplitChar = "=", bool throwIfMissingVal = true, bool caseSensitive = true, bool treatSepAsString = false, Dictionary<string, string> escapeSeqChars = null, bool hasLabel = true,  bool keepEmpty = false, List<string> optionsToSkipValueTrim = null)
        {

            if (inputData != null)
            {
                if (!inputData.Contains(kvSplitChar))
                    hasLabel = false;

            }


            List<KeyValuePair<string, string>> lookupList = new List<KeyValuePair<string, string>>();
            if (inputData == null) return lookupList;

            String[] vals;

            StringSplitOptions splitOption = keepEmpty && !hasLabel ? StringSplitOptions.None : StringSplitOptions.RemoveEmptyEntries;
            if (treatSepAsString)
                vals = inputData.Split(new string[] { pairSplitChar }, splitOption);
            else
                vals = inputData.Split(pairSplitChar.ToCharArray(), splitOption);


            // Each segment follows the same key, value and unescape rules as in GetKeyValueLookup.
            foreach (String str in vals)
            {
                string val = string.Empty;
                string key, key2;
                if (!str.Contains(kvSplitChar))
                {
                    if (throwIfMissingVal & hasLabel) throw new Exception("Invalid connection string format. Missing value for option '" + str + "'.");


                    if (caseSensitive)
                    {
                        key = GetTrimmedValue(key: str, val: str, null, true);
                    }
                    else
                    {
                        key = GetTrimmedValue(key: str, val: str, null, true).ToLowerInvariant();
                    }


                    if (!hasLabel)
                    {
                        val = GetTrimmedValue(key: str, val: str, null, true);
                    }
                }
                else
                {
                    var pos = str.IndexOf(kvSplitChar, StringComparison.Ordinal);
                    String keyStr = str.Substring(0, pos);
                    keyStr = keyStr.Trim();
                    val = str.Substring(pos + 1);

                    val = GetTrimmedValue(key: keyStr, val: val, optionsToSkipValueTrim, true);

                    if (caseSensitive)
                    {
                        key = keyStr;
                    }
                    else
                    {
                        key = keyStr.ToLowerInvariant();
                    }
                }



                if (escapeSeqChars != null)
                {
                    val = StringHelper.ReplaceCustomEscapeSeq(val, escapeSeqChars);
                }

                key2 = @"\x3B";
                if (pairSplitChar.Length == 1)
                {
                    try
                    {
                        key2 = ToHex(pairSplitChar.First()); //Only works for single char
                    }
                    catch (Exception)
                    {
                    }
                    if (val != null && (val.IndexOf(key2, StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        val =
                            val.Replace(@"\x" + key2, pairSplitChar)
                               .Replace(@"\x" + key2.ToUpperInvariant(), pairSplitChar);
                    }
                }


                // Duplicates are appended rather than skipped, so a key can appear several times.
                lookupList.Add(new KeyValuePair<string, string>(key, val));
            }

            return lookupList;
        }

        /// <summary>
        /// Reads four hex digits per character after removing every "\x", so "\x0041\x0042" gives
        /// "AB". Digits past the last full group of four are ignored because of the integer
        /// division.
        /// </summary>
        public static string FromHex(string hex)
        {

            StringBuilder stb = new StringBuilder();


            hex = hex.Replace(@"\x", "");

            byte[] raw = new byte[hex.Length/4];

            for (int i = 0; i < raw.Length; i++)
            {
                // Each group is parsed as a hexadecimal number and cast straight to a char.
                char asciiChar = (char)Int32.Parse(hex.Substring(i * 4, 4), System.Globalization.NumberStyles.HexNumber);
                stb.Append(asciiChar);
            }

            return stb.ToString();
        }

        /// <summary>
        /// Gives the character code as 4 or 2 uppercase hex digits, for example ';' gives "003B" or
        /// "3B". Convert.ToByte throws OverflowException for characters above 255.
        /// </summary>
        public static string ToHex(char ch, bool fourCharHex = true)
        {
            if (fourCharHex)
                return Convert.ToByte(ch).ToString("X4");
            else
                return Convert.ToByte(ch).ToString("X2");
        }


        /// <summary>
        /// Null gives "". A max of 0 or less, or one longer than the string, returns the whole
        /// string. "hello".Left(3) gives "hel".
        /// </summary>
        public static string Left(this string val, int max = 0)
        {
            if (val == null)
                return string.Empty;
            
            if (max <= 0 || max > val.Length)
                max = val.Length;

            return val.Substring(0, max);
        }


        /// <summary>
        /// Same rules as Left but counts from the end: "hello".Right(2) gives "lo".
        /// </summary>
        public static string Right(this  string value, int length = 0)
        {
            if (value == null)
                return string.Empty;

            if (length <= 0 || length > value.Length)
                length = value.Length;

            return value.Length <= length ? value : value.Substring(value.Length - length);
        }


        /// <summary>
        /// Only null and "" are replaced; whitespace-only text is returned unchanged.
        /// </summary>
        public static string IfNullOrBlank(string val, string defaultVal = "")
        {
            if (string.IsNullOrEmpty(val))
                return defaultVal;

            return val;
        }



        /// <summary>
        /// Null, DBNull, or text that does not parse to a member of TEnum returns the default.
        /// Parsing ignores case, so "active" matches a member named Active.
        /// </summary>
        public static TEnum GetSafeEnum<TEnum >(object val, TEnum defaultVal) where TEnum : struct
        {
            if (val == null || val == DBNull.Value)
                return defaultVal;


            TEnum result;
            if (EnumHelper.TryParse<TEnum>(val.ToString(), true, out result))
                return result;


            return defaultVal;
        }



        /// <summary>
        /// Null and DBNull become the default; anything else uses its ToString.
        /// </summary>
        public static string GetSafeString(object val, string defaultVal = "")
        {
            if (val == null || val == DBNull.Value)
                return defaultVal;

            return val.ToString();
        }

        /// <summary>
        /// Null, DBNull, empty text and values Convert.ToBoolean rejects all give the default. The
        /// string "true" parses, a nonzero number is true, but the strings "1" or "yes" fall back
        /// to the default.
        /// </summary>
        public static bool GetSafeBool(object val, bool defaultVal = false)
        {
            if (val == null || val == DBNull.Value)
                return defaultVal;

            if (val is string)
            {
                if (String.IsNullOrEmpty(val.ToString()))
                    return defaultVal;
            }


            try
            {
                return Convert.ToBoolean(val);
            }
            catch (Exception)
            {

                return defaultVal;
            }
        }




        /// <summary>
        /// Null and empty both give 0.
        /// </summary>
        public static int SafeLength(this string val)
        {
            if (val == null || val == string.Empty)
                return 0;

            return val.Length;

        }

        /// <summary>
        /// Extension form of GetSafeString, usable on any object including DBNull.
        /// </summary>
        public static string SafeString(this object val, string defaultVal = "")
        {
            if (val == null || val == DBNull.Value)
                return defaultVal;

            return val.ToString();
        }
        public static string SafeValue(this string val, string defaultVal = "")
        {
            return GetSafeString(val, defaultVal);
        }
        /// <summary>
        /// A null int? boxes to null, so the default is returned.
        /// </summary>
        public static int SafeValue(this int? val, int defaultVal = 0)
        {
            return GetSafeInt(val, defaultVal);
        }
        /// <summary>
        /// The default is typed int but widened to long.
        /// </summary>
        public static long SafeValue(this long? val, int defaultVal = 0)
        {
            return GetSafeLong(val, defaultVal);
        }

        /// <summary>
        /// Overflow and format errors give the default. A double is rounded to the nearest even
        /// value, so 2.5 becomes 2.
        /// </summary>
        public static long GetSafeLong(object val, int defaultVal = 0)
        {
            if (val == null || val == DBNull.Value)
                return defaultVal;

            try
            {
                return Convert.ToInt64(val);
            }
            catch (Exception)
            {
                return defaultVal;
            }
        }
        /// <summary>
        /// Same as GetSafeLong, but values outside the int range also fall back to the default.
        /// </summary>
        public static int GetSafeInt(object val, int defaultVal = 0)
        {
            if (val == null || val == DBNull.Value)
                return defaultVal;

            try
            {
                return Convert.ToInt32(val);
            }
            catch (Exception)
            {
                return defaultVal;
            }
        }


        public static string GetDomain(string s)
        {
            int pos = s.IndexOf(@"\");
            return pos <= -1 ? null : s.Substring(0, pos + 1).Trim(@"\".ToCharArray());
        }

        public static string GetLogin(string s)
        {
            int pos = s.IndexOf(@"\");
            return pos <= -1 ? s : s.Substring(pos + 1, s.Length - pos - 1).Trim(@"\".ToCharArray());
        }



        public static bool IsNumeric(object val)
        {
            double retNum;
            return IsNumeric(val, out retNum);
        }

        public static bool IsDate(object val)
        {
            DateTime dt;
            return IsDate(val, out dt);
        }

        /// <summary>
        /// double, int, long and decimal are taken directly. Other types go through text parsing
        /// with the invariant culture and NumberStyles.Any, which accepts "1,000" as 1000. Null
        /// becomes "" and is not numeric.
        /// </summary>
        public static bool IsNumeric(object val, out double retNum)
        {
            if (val is double)
            {
                retNum = (double)val;
                return true;
            }

            if (val is int || val is long || val is decimal)
            {
                retNum = Convert.ToDouble(val);
                return true;
            }
            return Double.TryParse(Convert.ToString(val), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out retNum);
        }

        /// <summary>
        /// Parsing uses the invariant culture. val must not be null because ToString is called on
        /// it. A parsed MinValue or MaxValue is treated as "not a date".
        /// </summary>
        public static bool IsDate(object val, out DateTime dt)
        {

            if (val is DateTime)
            {
                dt = (DateTime)val;
                return true;
            }

            DateTime dateval;
            bool isDate = DateTime.TryParse(val.ToString(), CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateval);

            dt = dateval;
            if (isDate)
            {
                // The out value still holds the parsed result when the method returns false.
                if (dateval != DateTime.MinValue && dateval != DateTime.MaxValue)
                {
                    //Valid Date
                    return true;
                }
            }

            return false;
        }

        
        /// <summary>
        /// The object graph must be serializable by BinaryFormatter, or Serialize throws.
        /// DeserializeBase64ToObject reverses this.
        /// </summary>
        public static string SerializeObjectToBase64(object parameter)
        {
            
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();

            bf.Serialize(ms, parameter);

            var serializedObj = Convert.ToBase64String(ms.GetBuffer());
            ms.Close();

            return serializedObj;
        }

 

        /// <summary>
        /// Decodes the base64 text with CryptUtil and rebuilds the object graph with
        /// BinaryFormatter.
        /// </summary>
        public static object DeserializeBase64ToObject(string parameter)
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream(CryptUtil.ByteArrayFromBase64String(parameter));

            return bf.Deserialize(ms);
        }

        /// <summary>
        /// Same as the overload below, but drops the captured response text.
        /// </summary>
        public static string GetError(Exception ex, bool getWebResponse=true,  bool includeCallstack=false, bool getRawResponse = false)
        {
            string tmpResponse;
            return GetError(ex, out tmpResponse, getWebResponse, includeCallstack, getRawResponse);
        }


        /// <summary>
        /// The first line is the outer message, or its full ToString when includeCallstack is set
        /// and the direct inner exception is not a WebException. Each inner exception follows on a
        /// new line, indented two spaces per depth, for example "Outer\r\n  Inner\r\n    Root".
        /// </summary>
        public static string GetError(Exception ex,out string responseText, bool getWebResponse = true, bool includeCallstack = false, bool getRawResponse = false)
        {

            Exception exTmp = ex.InnerException;
            WebException wex = exTmp as WebException;
            responseText = null;
            StringBuilder sb = new StringBuilder();


            if (includeCallstack && wex == null)
                sb.Append(ex.ToString());
            else
                sb.Append(ex.Message);


            int iEx = 0;
            while (exTmp != null)
            {
                iEx++;

                if (includeCallstack)
                    sb.Append("\r\n" + "".PadLeft(iEx * 2, ' ') + exTmp.ToString());
                else
                    sb.Append("\r\n" + "".PadLeft(iEx * 2, ' ') + exTmp.Message);

                // WebUtil adds response details for each web exception in the chain and can fill
                // responseText.
                WebUtil.AppendExtraIfWebException(exTmp,ref responseText, sb, getWebResponse, getRawResponse);

                exTmp = exTmp.InnerException;
            }


            // The outer exception is checked for web details last, after the whole inner chain.
            WebUtil.AppendExtraIfWebException(ex, ref responseText, sb, getWebResponse, getRawResponse);

            return sb.ToString();
        }

        /// <summary>
        /// Alternative layout. Each line ends with CRLF, and each inner level's web details come
        /// before that level's message.
        /// </summary>
        public static string GetError_Try2(Exception ex, bool getWebResponse = true, bool includeCallstack = false, bool getRawResponse = false)
        {
            StringBuilder sb = new StringBuilder();

            Exception exTmp = ex.InnerException;
            int iEx = 0;
            bool headerAdded = false;

            WebException allWebEx = exTmp as WebException;
            WebException lastWebEx = ex as WebException;

            // The outer text is written first unless both the outer exception and its direct inner
            // exception are WebExceptions. In that case it is written at the end instead.
            if (allWebEx == null || lastWebEx == null)
            {
                headerAdded = true;
                if (includeCallstack)
                    sb.Append(ex.ToString());
                else
                    sb.Append(ex.Message + "\r\n");

            }

            while (exTmp != null)
            {
                iEx++;


                WebUtil.AppendExtraIfWebException(exTmp,sb, getWebResponse, getRawResponse);

                if (includeCallstack)
                    sb.Append("".PadLeft(iEx * 2, ' ') + exTmp.ToString() + "\r\n");
                else
                    sb.Append("".PadLeft(iEx * 2, ' ') + exTmp.Message + "\r\n");

                exTmp = exTmp.InnerException;

            }


            //Call last ex extra info
            if (!headerAdded)
            {
                // Reached only when the header was deferred by the check above.
                if (includeCallstack)
                    sb.Append(ex.ToString());
                else
                    sb.Append(ex.Message);
            }

            WebUtil.AppendExtraIfWebException(ex, sb, getWebResponse, getRawResponse);

            return sb.ToString();
        }

        /// <summary>
        /// Returns the credentials of the identity the process runs as.
        /// </summary>
        public static ICredentials GetCredentialsForWindows()
        {
            return CredentialCache.DefaultCredentials;
        }
        /// <summary>
        /// With usewinauth set, the given name and password are ignored and the default credentials
        /// are used.
        /// </summary>
        public static ICredentials GetCredentials(bool usewinauth, string userName, string password)
        {
            if (usewinauth)
                return GetCredentials("", "");
            return GetCredentials(userName, password);
        }

        //Auto select Network Credentials or Default Credentials
        public static ICredentials GetCredentials(string userName, string password)
        {
            // An empty or null user name selects the current process identity instead of explicit
            // credentials.
            if (string.IsNullOrEmpty(userName))
                return CredentialCache.DefaultCredentials;
            return new NetworkCredential(GetLogin(userName), password, GetDomain(userName));
        }

        /// <summary>
        /// Drops the first two path segments: "/container/dir/file.txt" becomes "file.txt".
        /// </summary>
        public static string GetPathWithoutFirstAndSecondParts(string blobAbsolutePath)
        {
            blobAbsolutePath = blobAbsolutePath.TrimStart("/".ToCharArray());
            blobAbsolutePath = GetPathWithoutFirstPart(blobAbsolutePath);
            blobAbsolutePath = GetPathWithoutFirstPart(blobAbsolutePath);

            return blobAbsolutePath;
        }

        /// <summary>
        /// Both '/' and '\' count as separators, and leading ones are skipped first. "a/b/c" gives
        /// "b/c", and a single segment such as "file.txt" is returned as is.
        /// </summary>
        public static string GetPathWithoutFirstPart(string blobAbsolutePath)
        {
            var separator = @"\/".ToCharArray();
            blobAbsolutePath = blobAbsolutePath.TrimStart(separator);
            var pos = blobAbsolutePath.IndexOfAny(separator);
            if (pos < 0) return blobAbsolutePath;
            var filePath = blobAbsolutePath.Substring(pos).TrimStart(separator);
            return filePath;
        }


        /// <summary>
        /// Items are joined without quoting, so an item that contains the separator cannot be split
        /// back apart.
        /// </summary>
        public static string GetListAsCsv(List<string> list,string seperator = ",")
        {
            if (list == null)
                return String.Empty;

            return string.Join(seperator, list.ToArray());
        }
        /// <summary>
        /// Replaces the list's contents and creates the list when null. Each character of the
        /// separator splits on its own, and empty entries are dropped, so "a,,b" gives {a, b}.
        /// </summary>
        public static void SetListAsCsv(ref List<string> list, string csv, string seperator = ",")
        {
            if (list == null)
                list = new List<string>();

            if (csv == null)
                csv = String.Empty;
            
            list.Clear();

            string[] elements = csv.Split(seperator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            list.AddRange(elements);
        }


        /// <summary>
        /// Passes returnDefaultIfError as true, so a missing key returns defaultValue instead of
        /// throwing.
        /// </summary>
        public static TValue GetDictionaryValueSafe<TKey,TValue>(Dictionary<TKey, object> dataLoadOptions, TKey key, TValue defaultValue, bool caseSensetive=true)
        {
            return GetDictionaryValueSafe(dataLoadOptions, key, defaultValue, true, caseSensetive);
        }

        //Throw error when key not found (duplicate keys will cause issue if key is copied&pasted from other rows using Ctrl+C & Ctrl+V) so don't allow duplicates
        private static TValue GetDictionaryValueSafe<TKey, TValue>(Dictionary<TKey, object> dataLoadOptions, TKey key, TValue defaultValue, bool returnDefaultIfError, bool caseSensetive)
        {
            // A null or empty dictionary returns the default before any lookup.
            if (dataLoadOptions == null || dataLoadOptions.Count == 0)
                return defaultValue;

            object val = defaultValue;
            if (dataLoadOptions.ContainsKey(key))
            {
                val = dataLoadOptions[key];
                // The cast unboxes to exactly TValue, so a stored int read as long throws
                // InvalidCastException.
                return (TValue)val;
            }
            else
            {
                // When case-insensitive lookup is requested, keys are compared through ToString in
                // a linear scan after the exact lookup fails.
                if (!caseSensetive)
                {
                    var keyStr = key.ToString();
                    foreach (var dataLoadOption in dataLoadOptions)
                    {
                        if (dataLoadOption.Key.ToString().Equals(keyStr, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return (TValue)dataLoadOption.Value;
                        }
                    }
                }


                // The public overload passes true, so through that overload a missing key returns
                // the default.
                if (!returnDefaultIfError)
                    throw new KeyNotFoundException(String.Format("Key with name '{0}' is not found in dictionary. Please check case sensetivity and also make sure you don't have duplicate key.",key));


                return defaultValue;
            }
        }
        /// <summary>
        /// A string is parsed with the given culture's separators, so "1.234,5" with a German
        /// culture gives 1234.5. Without a culture the invariant culture applies. Non-strings go
        /// through Convert.ToSingle.
        /// </summary>
        public static float ParseSingle(this object val, CultureInfo cultureInfo)
        {
            if (val is string)
            {
                if (cultureInfo != null)

                    return Single.Parse((string)val, NumberStyles.AllowThousands | NumberStyles.Float | NumberStyles.AllowLeadingSign, cultureInfo);
                
                return Convert.ToSingle((string)val, CultureInfo.InvariantCulture);
            }
            

            return Convert.ToSingle(val);
        }
        /// <summary>
        /// Same rules as ParseSingle, producing a decimal.
        /// </summary>
        public static decimal ParseDecimal(this object val, CultureInfo cultureInfo)
        {
            if (val is string)
            {
                if (cultureInfo != null)
                    
                    return Decimal.Parse((string)val, NumberStyles.AllowThousands | NumberStyles.Float | NumberStyles.AllowLeadingSign, cultureInfo);
                
                return Convert.ToDecimal((string)val, CultureInfo.InvariantCulture);
            }
            

            return Convert.ToDecimal(val);
        }

        /// <summary>
        /// Same rules as ParseSingle, except the styles allow leading and trailing whitespace and
        /// exponents.
        /// </summary>
        public static double ParseDouble(this object val, CultureInfo cultureInfo)
        {
            if (val is string)
            {
                if (cultureInfo != null)

                    return double.Parse((string)val, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, cultureInfo);

                return Convert.ToDouble((string)val, CultureInfo.InvariantCulture);
            }


            return Convert.ToDouble(val);
        }

        /// <summary>
        /// Returns 0 with isDbl false when parsing fails. Without a culture, the invariant culture
        /// and NumberStyles.Float are used, so thousands separators are rejected.
        /// </summary>
        public static double TryParseDouble(string s, CultureInfo cultureInfo, out bool isDbl)
        {
            double result;
            if (cultureInfo != null)
            {
                isDbl = double.TryParse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, cultureInfo, out result);
            }
            else
            {
                cultureInfo = CultureInfo.InvariantCulture; //Use by default
                isDbl = double.TryParse(s, NumberStyles.Float, cultureInfo, out result);
            }
            return result;
        }

        public static List<ListItem> GetCultureList(bool addDefaultEntry)
        {
            List<ListItem> items = new List<ListItem>();

            if(addDefaultEntry)
            {
                // The current-culture entry has an empty value, which lets callers tell "use the
                // system culture" apart from a named culture.
                items.Add(new ListItem("(Current System Culture)", "" , CultureInfo.CurrentCulture)); 
                items.Add(new ListItem("(Invariant Culture)", "InvariantCulture", CultureInfo.InvariantCulture));
            }


            SortedDictionary<string, ListItem> temp = new SortedDictionary<string, ListItem>();
            // Cultures are keyed and sorted by display name. Of several cultures sharing a display
            // name, only the first one seen is kept.
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                if (!temp.ContainsKey(ci.DisplayName))
                {
                    temp.Add(ci.DisplayName, new ListItem(ci.DisplayName, ci.Name, ci));
                }
            }


            items.AddRange(temp.Values);


            return items;
        }
        /// <summary>
        /// Lists every installed encoding sorted by display name, with the encoding's Name as each
        /// item's value.
        /// </summary>
        public static List<ListItem> GetEncodings()
        {
            var items = new List<ListItem>();
            // The first entry has an empty value, meaning the system default encoding.
            items.Add(new ListItem("(Default - System Value)", ""));

            SortedDictionary<string, EncodingInfo> encodingInfos = new SortedDictionary<string, EncodingInfo>();
            // Encodings sharing a display name are skipped after the first, and any error while
            // adding one is ignored.
            foreach (var ei in Encoding.GetEncodings())
            {
                try
                {
                    if (encodingInfos.ContainsKey(ei.DisplayName))
                    {
                        continue;
                    }
                    encodingInfos.Add(ei.DisplayName, ei);
                }
                catch (Exception)
                {
                }

            }

            foreach (var encodingInfo in encodingInfos)
            {
                var ei = encodingInfo.Value;
                items.Add(new ListItem(
                    string.Format("{0} => Name:{1} CodePage:{2}", ei.DisplayName, ei.Name, ei.CodePage),
                    ei.Name));
            }

            return items;
        }



        private static string ReadEncoding(EncodingInfo ei)
        {
            var str = ei.Name;
            return "";
        }

        /// <summary>
        /// Cache for GetWindowsOSVersionString. If building the text fails, it holds the exception
        /// message, which later calls then return.
        /// </summary>
        private static string osVersionString = null;
        /// <summary>
        /// Builds text such as "Windows 11 &lt;edition&gt; Build &lt;n&gt; (X64)". The kernel
        /// file's product version decides the Windows 11 branch: major 10 with build 22000 or
        /// higher.
        /// </summary>
        private static string GetWindowsOSVersionString()
        {
            try
            {


                // Microsoft version
                if (!string.IsNullOrEmpty(osVersionString))
                    return osVersionString;



                // The version comes from the kernel file in the system directory, not from the
                // registry.
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(Environment.SystemDirectory, "ntoskrnl.exe"));
                

                // The 64-bit registry view is opened so that a 32-bit process reads the same
                // values as a 64-bit one.
                using (var rKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var subKey = rKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false))
                {

                    //Windows 11+
                    if (myFileVersionInfo.ProductMajorPart == 10 && myFileVersionInfo.ProductBuildPart >= 22000)
                    {
                        osVersionString = "Windows 11";
                        var val = subKey.GetValue("EditionID");
                        if (val is string)
                        {
                            osVersionString = osVersionString + " " + (val ?? string.Empty);
                        }                        
                    }
                    else  //Windows 10 and others
                    {
                        // Below the Windows 11 build threshold, the registry ProductName is used
                        // as the base text.
                        osVersionString = (string)subKey.GetValue("ProductName");
                    }
                    

                    var edId = subKey.GetValue("EditionID");
                    var editionNameWin11 = subKey.GetValue("EditionSubManufacturer");
                    // EditionSubManufacturer takes priority over EditionID when both exist.
                    if (editionNameWin11 is string)
                    {
                        osVersionString = osVersionString + " " + editionNameWin11;
                    }
                    else if (edId is string)
                    {
                        osVersionString = osVersionString + " " + edId;
                    }

                    // The build number comes from the kernel file version; the architecture comes
                    // from the operating system, not the process.
                    osVersionString = osVersionString + " Build " + myFileVersionInfo.ProductBuildPart.ToString();
                    if (Environment.Is64BitOperatingSystem)
                    {
                        osVersionString += " (X64)";
                    }
                    else
                    {
                        osVersionString += " (X86)";
                    }
                }
            }
            catch (Exception e)
            {
                // On failure, the error message becomes both the cached value and the result.
                osVersionString = e.Message;
            }

            return osVersionString;
        }

        /// <summary>
        /// isWin11 holds the cached answer, and isWin11_tested marks that the check has already
        /// run.
        /// </summary>
        private static bool isWin11 = false;
        private static bool isWin11_tested = false;
        /// <summary>
        /// The kernel file's version is read once. If reading it fails, false is cached and
        /// returned on every later call.
        /// </summary>
        public static bool IsWin11()
        {

            try
            {
                if (isWin11_tested)
                    return isWin11;

                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(Environment.SystemDirectory, "ntoskrnl.exe"));

                //Windows 11+
                if (myFileVersionInfo.ProductMajorPart == 10 && myFileVersionInfo.ProductBuildPart >= 22000)
                    isWin11 = true;
                else
                    isWin11 = false;
            }
            catch (Exception)
            {
            }

            // Set after the catch, so a failed check is also marked as done.
            isWin11_tested = true;
            return isWin11;
        }

        /// <summary>
        /// The call below passes 0x1D, which equals this constant's value of 29.
        /// </summary>
        private const int OS_ANYSERVER = 29;

        /// <summary>
        /// Imported from shlwapi by ordinal rather than by name.
        /// </summary>
        [DllImport("shlwapi.dll", EntryPoint = "#437", SetLastError = true)]
        private static extern bool IsOS(int os);

        /// <summary>
        /// Returns the IsOS result for the any-server query. If the Windows 11 check throws, the
        /// server result is kept as is.
        /// </summary>
        public static bool IsWindowsServer()
        {
            var isServer = IsOS(0x0000001D);  //OS_ANYSERVER

            //Win 11 got confused with Windows 10
            //In Windows 11 it says Windows_Server.
            if (isServer)
            {
                try
                {
                    if (CommonUtil.IsWin11())
                        isServer = false;
                }
                catch
                {
                }
            }

            return isServer;
        }
    }


    }
