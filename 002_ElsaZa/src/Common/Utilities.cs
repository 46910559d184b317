using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Xamarin.Forms;

namespace ElsaZa.Common
{
    /// <summary>
    /// Small helpers shared by the entries and view models: text checks, rounding and dates.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Month names keyed by the month number as text, "1" to "12".
        /// </summary>
        public static Dictionary<string, string> Months { get; } = new Dictionary<string, string>
        {
            { "1", "Enero" },
            { "2", "Febrero" },
            { "3", "Marzo" },
            { "4", "Abril" },
            { "5", "Mayo" },
            { "6", "Junio" },
            { "7", "Julio" },
            { "8", "Agosto" },
            { "9", "Septiembre" },
            { "10", "Octubre" },
            { "11", "Noviembre" },
            { "12", "Diciembre" }
        };

        /// <summary>
        /// The text checks and the date format are the SOAP client's, so the app and the services
        /// agree on them.
        /// </summary>
        public static bool IsNumber(string value)
        {
            return global::Common.Utilities.IsNumber(value);
        }

        public static bool IsValidEmail(string value)
        {
            return global::Common.Utilities.IsValidEmail(value);
        }

        /// <summary>
        /// Drops accents so that "Mérida" and "Merida" compare equal.
        /// </summary>
        public static string RemoveDiacritics(string text)
        {
            if (text == null)
            {
                return null;
            }

            var builder = new StringBuilder();
            foreach (var c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(c);
                }
            }
            return builder.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Phones are the small devices; tablets get the wider layouts.
        /// </summary>
        public static bool IsSmallDevice()
        {
            return Device.Idiom == TargetIdiom.Phone;
        }

        /// <summary>
        /// Points are shown whole, rounded down.
        /// </summary>
        public static double RoundFloor(double value)
        {
            return Math.Floor(value);
        }

        public static string DateFormat(DateTime date)
        {
            return global::Common.Utilities.DateFormat(date);
        }
    }
}
