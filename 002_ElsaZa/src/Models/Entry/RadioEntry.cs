/*
 * Radio-group field whose options each carry a label and a string Value; the entry's Value holds
 * the chosen option's Value.
 */
using ElsaZa.Common;
using System;
using System.Collections.Generic;

namespace ElsaZa.Models.Entry
{
    public class RadioEntry : BaseEntry
    {
        public List<RadioOption> Options { get; set; } = new List<RadioOption>();


        public class RadioOption
        {
            public int Id { get; set; }
            public string Label { get; set; }
            public bool IsChecked(string value)
            {
                // An option is checked when the given text equals its Value exactly, using
                // ordinal, case-sensitive string comparison.
                return value == this.Value;
            }

            public string Value { get; set; }
        }

        public bool Validate()
        {
            var isValid = !Required || (Value != null && Value.Trim() != "");
            ShowRequired = !isValid;
   
            return isValid;
        }

        public void ChangeValue(string v)
        {
            Value = v;
        }
    }
}
