using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Common
{
    /// <summary>
    /// Conversions of the text the services send and expect. Numbers and dates are read and
    /// written culture-invariant; null, empty or unreadable text gives 0 or the default date.
    /// </summary>
    public static class Utilities
    {
        public static double ConvertDouble(string value)
        {
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double result);
            return result;
        }

        public static long SaveInt64(string value)
        {
            long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long result);
            return result;
        }

        public static DateTime ParseDate(string value)
        {
            DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result);
            return result;
        }

        /// <summary>
        /// Date as the services take it (xs:date).
        /// </summary>
        public static string DateFormat(DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when the text is one or more digits 0-9 and nothing else.
        /// </summary>
        public static bool IsNumber(string value)
        {
            return !string.IsNullOrEmpty(value) && value.All(c => c >= '0' && c <= '9');
        }

        public static bool IsValidEmail(string value)
        {
            return value != null && Regex.IsMatch(value, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }

    /// <summary>
    /// The same conversions written as calls on the text.
    /// </summary>
    public static class StringConversions
    {
        public static double ConvertDouble(this string value)
        {
            return Utilities.ConvertDouble(value);
        }

        public static DateTime ParseDate(this string value)
        {
            return Utilities.ParseDate(value);
        }
    }
}
