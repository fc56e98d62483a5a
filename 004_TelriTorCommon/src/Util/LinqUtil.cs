/*
 * Extension helpers: OrderByWithDirection picks an ascending or descending sort from a flag, for
 * in-memory sequences and for query providers, and ForEach runs an action over every item.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Linq;
using System.Linq.Expressions;

namespace TelriTor.Common.Util
{
    public static class LinqUtil
    {
        public static IOrderedEnumerable<TSource> OrderByWithDirection<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector,bool descending)
        {
            if(!descending)
                return System.Linq.Enumerable.OrderBy(source, keySelector);
            else
                return System.Linq.Enumerable.OrderByDescending(source, keySelector);
        }

        /// <summary>
        /// Takes an expression tree rather than a delegate, so the ordering stays inside the
        /// IQueryable and its provider can translate it.
        /// </summary>
        public static IOrderedQueryable<TSource> OrderByWithDirection<TSource, TKey>(this IQueryable<TSource> source, Expression<Func<TSource, TKey>> keySelector, bool descending)
        {
            if (!descending)
                return System.Linq.Queryable.OrderBy(source, keySelector);
            else
                return System.Linq.Queryable.OrderByDescending(source, keySelector);
        }

        /// <summary>
        /// Runs action on each item in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            // Enumerates immediately, so a deferred sequence runs at this call.
            foreach (T item in source)
                action(item);
        }
    }
}
