using System;
using System.Globalization;
using System.Reflection;
using TelriTor.Common;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// Names and helpers shared by the API configuration objects and RestConnection.
    /// </summary>
    public static class ApiCommon
    {
        /// <summary>
        /// Request parameter holding a JSONPath filter that replaces the endpoint's own filter.
        /// </summary>
        public const string FilterParamName = "_filter";
        /// <summary>
        /// Request parameter naming the metadata detection order (an ApiMetaDetectionOrder name).
        /// </summary>
        public const string MetaDetectionOrderParamName = "_metaDetectionOrder";
        /// <summary>
        /// Prefix of the input or output column that carries a parameter's value (e.g. @param_id).
        /// </summary>
        public const string ParamColumnPrefix = "@param_";
        /// <summary>
        /// Parameter placeholders in URL, body and headers are written [$name$], like the
        /// system placeholders ([$pagenumber$], [$token$]) that are left for the HTTP layer.
        /// </summary>
        public const string PlaceholderStart = "[$";
        public const string PlaceholderEnd = "$]";
        /// <summary>
        /// Hash used for the raw response cache keys.
        /// </summary>
        public const string DEFAULT_HASH = "SHA256";

        /// <summary>
        /// Replaces each [$name$] whose name valueOf knows (non-null result); other placeholders
        /// stay for the layers that own them. Direct placeholders (&lt;&lt;value,FUN_NAME&gt;&gt;)
        /// are applied afterwards, so functions see the substituted values.
        /// </summary>
        public static string ReplacePlaceholders(string text, Func<string, string> valueOf)
        {
            if (string.IsNullOrEmpty(text)) return text;
            return StringHelper.ReplacePlaceHolders(name => valueOf(name) ?? PlaceholderStart + name + PlaceholderEnd,
                null, text, null, PlaceholderStart, PlaceholderEnd, null, true);
        }

        /// <summary>
        /// Sets the public property called name (any case) on target from its text form. Strings,
        /// numbers, booleans and enums are converted; returns false when there is no such
        /// writable property of those types.
        /// </summary>
        public static bool SetSimpleProperty(object target, string name, string value)
        {
            PropertyInfo prop = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (prop == null || !prop.CanWrite || prop.GetSetMethod() == null || !IsSimpleType(prop.PropertyType)) return false;
            prop.SetValue(target, ConvertSimple(value, prop.PropertyType), null);
            return true;
        }

        public static bool IsSimpleType(Type t)
        {
            return t == typeof(string) || t == typeof(bool) || t == typeof(int) || t == typeof(long) || t == typeof(double) || t.IsEnum;
        }

        static object ConvertSimple(string value, Type t)
        {
            if (t == typeof(string)) return value;
            if (t.IsEnum) return Enum.Parse(t, value.Trim(), true);
            if (t == typeof(bool)) return value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || value.Trim() == "1";
            return Convert.ChangeType(value.Trim(), t, CultureInfo.InvariantCulture);
        }
    }
}
