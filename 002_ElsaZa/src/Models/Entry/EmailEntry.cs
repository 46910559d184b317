/*
 * Email field that checks required blank input first, then normalises the address and validates it
 * through Common.Utilities.IsValidEmail.
 */
using ElsaZa.Common;
using System;

namespace ElsaZa.Models.Entry
{
    public class EmailEntry : BaseEntry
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

            // Writes the trimmed, lowercase text back to Value, raising a change notification, so
            // surrounding spaces and capital letters disappear from the form before the check.
            Value = Value.Trim().ToLower();

            bool valid = Common.Utilities.IsValidEmail(Value ?? "");
            if (valid == false)
            {
                Message = "Dirección de email no es válida";
            }

            ShowRequired = !valid;
            return valid;
        }
    }
}
