using System;

namespace bravovan.Common
{
    /// <summary>
    /// The global Common.Utilities under the name that Common.Utilities takes inside namespace
    /// bravovan.
    /// </summary>
    public static class Utilities
    {
        public static double ConvertDouble(string value) => global::Common.Utilities.ConvertDouble(value);

        public static long SaveInt64(string value) => global::Common.Utilities.SaveInt64(value);

        public static DateTime ParseDate(string value) => global::Common.Utilities.ParseDate(value);

        public static string DateFormat(DateTime date) => global::Common.Utilities.DateFormat(date);
    }
}
