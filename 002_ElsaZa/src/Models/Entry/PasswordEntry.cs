/*
 * Password field that applies the blank-input rules and then a strength check.
 */
using System;
using System.Linq;

namespace ElsaZa.Models.Entry
{
    public class PasswordEntry : BaseEntry
    {
        public bool Validate()
        {
            ShowRequired = false;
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

            // A non-blank value needs a lowercase letter, an uppercase letter, a character that is
            // neither letter nor digit, and at least eight characters counted without trimming:
            // "Abcdef1!" passes, "Abcdefg1" fails for lacking a symbol.
            var isValid = Value.Any(char.IsLower) && Value.Any(c => !char.IsLetterOrDigit(c))
               && Value.Any(char.IsUpper) && Value.Length >= 8;

            if (!isValid)
            {
                Message = "La contraseña no cumple con los requisitos de seguridad";
            }

            ShowRequired = !isValid;
            return isValid;
        }
    }
}
