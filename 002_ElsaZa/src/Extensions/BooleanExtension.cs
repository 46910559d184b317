/*
 * Turns a bool into lowercase text, so true becomes "true" instead of "True".
 */
using System;

namespace ElsaZa.Extensions
{
    public static class BooleanExtension
    {
        public static string ToLowerString(this bool _bool)
        {
            return _bool.ToString().ToLower();
        }
    }
}
