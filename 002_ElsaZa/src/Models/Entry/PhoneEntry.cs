/*
 * Phone field validated on its digits only, ignoring spaces, dashes and any other characters
 * typed.
 */
using ElsaZa.Common;
using System.Linq;

namespace ElsaZa.Models.Entry
{
    public class PhoneEntry : BaseEntry
    {
        public bool Validate()
        {
            ShowRequired = false;
            // Keeps digits only, so "12-34 56" becomes "123456"; a value with no digits at all
            // counts as blank.
            var number = Value != null
                ? string.Join("", Value.ToCharArray().Where(char.IsDigit))
                : "";
            if (Required == false && number == "")
            {
                ShowRequired = false;
                return true;
            }
            else if (Required && number == "")
            {
                Message = "El campo es obligatorio";
                ShowRequired = true;
                return false;
            }

            var isValid = Common.Utilities.IsNumber(number);

            if (!isValid)
            {
                Message = "Número no valido, ingrese números";
            }

            // The result rests on this length check: "123456" fails with the ten-digit message,
            // and exactly ten digits pass.
            isValid = number.Length == 10;
            if (!isValid)
            {
                Message = "Número no valido, ingrese 10 digitos";
            }

            ShowRequired = !isValid;
            return isValid;
        }
    }
}
