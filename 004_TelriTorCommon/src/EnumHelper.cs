using System;

namespace TelriTor.Common
{
    /// <summary>
    /// Parses enum members from their names.
    /// </summary>
    public static class EnumHelper
    {

        /// <summary>
        /// The members of an enum type, in declaration order, with the text of their Description
        /// attribute (the member name when there is none).
        /// </summary>
        public static System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Enum, string>> ToList(Type enumType)
        {
            var list = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Enum, string>>();
            foreach (var fi in enumType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                // A value under several names (an alias) is listed once, under its first name.
                var v = (Enum)fi.GetValue(null);
                if (list.Exists(x => x.Key.Equals(v)))
                    continue;
                var desc = (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(System.ComponentModel.DescriptionAttribute));
                list.Add(new System.Collections.Generic.KeyValuePair<Enum, string>(v, desc == null ? fi.Name : desc.Description));
            }
            return list;
        }

        public static bool TryParse<TEnum>(string value, out TEnum result) where TEnum : struct
        {
            return TryParse(value, false, out result);
        }

        public static bool TryParse<TEnum>(string value, bool ignoreCase, out TEnum result) where TEnum : struct
        {
            return Enum.TryParse(value, ignoreCase, out result);
        }

        /// <summary>
        /// The member of TTarget that has the same name as value (any of its names, when value's
        /// type has aliases).
        /// </summary>
        public static TTarget ConvertEnumTypeByName<TSource, TTarget>(TSource value) where TSource : struct where TTarget : struct
        {
            foreach (string name in Enum.GetNames(typeof(TSource)))
                if (Enum.IsDefined(typeof(TTarget), name) && Enum.Parse(typeof(TSource), name).Equals(value))
                    return (TTarget)Enum.Parse(typeof(TTarget), name);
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
