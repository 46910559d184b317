/*
 * Adds ToLowerString to bool, giving "true" or "false" rather than "True"/"False".
 */
using System;
namespace bravovan.Extensions
{
    public static class BooleanExtension
    {
        public static string ToLowerString(this Boolean _bool)
        {
            return _bool.ToString().ToLower();
        }
    }
}
