/*
 * Thin forwards to System.Linq's Enumerable for the query methods the scripts call. Each passes
 * its arguments to the Enumerable method of the same name, so results, deferred execution and
 * exceptions are Enumerable's own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Common.Linq
{
    // The query methods the scripts call, for files that import this namespace instead of System.Linq.
    public static class EnumerableExtensions
    {
        public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Enumerable.Any(source, predicate);
        }

        public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Enumerable.All(source, predicate);
        }

        public static int Count<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Enumerable.Count(source, predicate);
        }

        public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            // Gives default(T) when no element matches.
            return Enumerable.FirstOrDefault(source, predicate);
        }

        /// <summary>
        /// Throws InvalidOperationException on an empty sequence.
        /// </summary>
        public static T Last<T>(this IEnumerable<T> source)
        {
            return Enumerable.Last(source);
        }

        /// <summary>
        /// Take, Select and Cast are deferred: nothing runs until the result is enumerated, whereas
        /// ToList, Count, Any, All and Max run at once.
        /// </summary>
        public static IEnumerable<T> Take<T>(this IEnumerable<T> source, int count)
        {
            return Enumerable.Take(source, count);
        }

        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            return Enumerable.Select(source, selector);
        }

        /// <summary>
        /// An element that is not a T throws InvalidCastException when it is reached during
        /// enumeration.
        /// </summary>
        public static IEnumerable<T> Cast<T>(this IEnumerable source)
        {
            return Enumerable.Cast<T>(source);
        }

        public static List<T> ToList<T>(this IEnumerable<T> source)
        {
            return Enumerable.ToList(source);
        }

        /// <summary>
        /// Throws InvalidOperationException on an empty sequence.
        /// </summary>
        public static int Max<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            return Enumerable.Max(source, selector);
        }
    }
}
