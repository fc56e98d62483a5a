using System;

namespace TelriTor.Common
{
    /// <summary>
    /// Parses enum members from their names.
    /// </summary>
    public static class EnumHelper
    {
        public static bool TryParse<TEnum>(string value, out TEnum result) where TEnum : struct
        {
            return TryParse(value, false, out result);
        }

        public static bool TryParse<TEnum>(string value, bool ignoreCase, out TEnum result) where TEnum : struct
        {
            return Enum.TryParse(value, ignoreCase, out result);
        }

        /// <summary>
        /// The member of TTarget that has the same name as value.
        /// </summary>
        public static TTarget ConvertEnumTypeByName<TSource, TTarget>(TSource value) where TSource : struct where TTarget : struct
        {
            return (TTarget)Enum.Parse(typeof(TTarget), value.ToString());
        }

        /// <summary>
        /// Parses a member name (any case) of enumType. False for a null value or a type that is
        /// no enum.
        /// </summary>
        public static bool TryParseEnum(string value, Type enumType, out object result)
        {
            result = null;
            if (value == null || enumType == null || !enumType.IsEnum)
                return false;
            try
            {
                result = Enum.Parse(enumType, value, true);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
