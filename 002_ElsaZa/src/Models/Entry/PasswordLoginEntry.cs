/*
 * Password field that only checks presence: blank input fails when required and passes when
 * optional, and any non-blank value is accepted with no strength rules.
 */
using System;

namespace ElsaZa.Models.Entry
{
    public class PasswordLoginEntry : BaseEntry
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

            return true;
        }
    }
}
