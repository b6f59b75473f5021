/*
 * Iteration helpers for IEnumerable: a ForEach over a snapshot and a wrapper that treats a null
 * sequence as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalteVio
{
    /// <summary>
    /// System.Collections.Generic.IEnumerable类型的拓展方法
    /// </summary>
    public static class IEnumerableExtension
    {
        /// <summary>
        /// 遍历迭代元素
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            // ToArray takes a snapshot first, so the action may add to or remove from the source
            // collection without breaking the loop.
            foreach (T item in enumerable.ToArray())
            {
                action(item);
            }
        }

        /// <summary>
        /// Because this is an iterator, the null check runs only when enumeration starts, and a
        /// null source then yields nothing.
        /// </summary>
        public static IEnumerable<T> Safe<T>(this IEnumerable<T> source)
        {
            if (source == null)
                yield break;
            foreach (T item in source)
            {
                yield return item;
            }
        }
    }
}
