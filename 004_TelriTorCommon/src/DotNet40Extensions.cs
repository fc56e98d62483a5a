/*
 * Reflection helpers that read attributes declared directly on a member, without searching
 * inherited ones. Nameof<T>.Property turns a member-access lambda into its dotted property path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace TelriTor.Common
{
    public static class DotNet40Extensions
    {
        public static T GetCustomAttribute<T>(this MemberInfo member) where T : Attribute
        {
            try
            {
                // SingleOrDefault gives null when the attribute is absent and throws when it
                // appears more than once; that second case is rethrown as AmbiguousMatchException.
                return member.GetCustomAttributes(typeof(T), false).SingleOrDefault() as T;
            }
            catch (InvalidOperationException ex)
            {
                throw new AmbiguousMatchException(ex.Message, ex);
            }
        }

        public static IEnumerable<T> GetCustomAttributes<T>(this MemberInfo member) where T : Attribute
        {
            return member.GetCustomAttributes(typeof(T), false).Cast<T>();
        }

        public static IEnumerable<T> GetCustomAttributesFx4<T>(this MemberInfo member) where T : Attribute
        {
            return member.GetCustomAttributes(typeof(T), false).Cast<T>();
        }

    }

    public class Nameof<T>
    {
        public static string Property<TProp>(Expression<Func<T, TProp>> expression)
        {
            var body = expression.Body as MemberExpression;

            if (body == null) throw new ArgumentException(A.af.aew(156398));

            var fullname= body.ToString();

            // The expression text looks like "x.Address.City"; cutting through the first dot drops
            // the parameter name and leaves "Address.City".
            return fullname.Remove(0, fullname.IndexOf('.') + 1);
        }
    }
}
