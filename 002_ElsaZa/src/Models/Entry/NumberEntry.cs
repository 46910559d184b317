/*
 * Numeric field: blank input passes when optional and fails with the required message when
 * required; other text must satisfy Common.Utilities.IsNumber, otherwise Message becomes the
 * invalid-value text. ShowRequired mirrors the failure in every branch.
 */
using ElsaZa.Common;
using System;

namespace ElsaZa.Models.Entry
{
    public class NumberEntry : BaseEntry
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
            var numSuccessfullyParsed = Common.Utilities.IsNumber(Value);

            if (numSuccessfullyParsed == false)
            {
                Message = "Valor no válido";
            }

            ShowRequired = !numSuccessfullyParsed;
            return numSuccessfullyParsed;
        }
    }
}
