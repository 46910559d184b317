/*
 * Decimal number field: blank input passes when optional and fails with the required message
 * otherwise; anything else must parse as a double.
 */
using ElsaZa.Common;
using System;
using Utilities = ElsaZa.Common.Utilities;

namespace ElsaZa.Models.Entry
{
    public class DoubleEntry : BaseEntry
    {
        public bool Validate()
        {
            if (Required == false && (Value == null || Value.Trim() == ""))
            {
                ShowRequired = false;
                return true;
            }
            else if (Required && (Value == null || Value.Trim() == ""))
            {
                Message = "Este campo es obligatorio";
                ShowRequired = true;
                return false;
            }
            // double.TryParse uses the current culture, so the accepted decimal and group
            // separators follow the device settings; "abc" fails with the invalid-value message.
            var numSuccessfullyParsed = double.TryParse(Value, out double value);

            if (numSuccessfullyParsed == false)
            {
                Message = "Valor no válido";
            }

            ShowRequired = !numSuccessfullyParsed;
            return numSuccessfullyParsed;
        }
    }
}
