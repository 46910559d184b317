/*
 * Appends every item of a sequence to any collection in order, keeping duplicates, and returns the
 * same collection so calls can be chained.
 */
using System.Collections.Generic;

namespace ElsaZa.Extensions
{
    public static class ListExtension
    {
        public static ICollection<T> AddRange<T>(this ICollection<T> source, IEnumerable<T> addSource)
        {
            foreach (T item in addSource)
            {
                source.Add(item);
            }
            return source;
        }
    }
}
