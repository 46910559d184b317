/*
 * Postal code field that first runs BaseEntry.Validate for the required check; a non-blank value
 * must then pass IsNumber and be exactly five characters long, and Message is set to the
 * five-digit text on either outcome.
 */
using ElsaZa.Common;
using System;

namespace ElsaZa.Models.Entry
{
    public class ZipCodeEntry : BaseEntry
    {
        public bool Validate()
        {
            var isValid = base.Validate();
            if (!isValid || Value == null || Value.Trim() == "")
            {
                return isValid;
            }

            var sizeRequired = 5;
            isValid = global::Common.Utilities.IsNumber(Value) && Value.Length == sizeRequired;
            Message = $"Ingrese un número de {sizeRequired} dígitos";

            ShowRequired = !isValid;
            return isValid;
        }
    }
}
