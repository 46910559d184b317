/*
 * Date field whose nullable DateTime Value hides the inherited string Value; Validate checks only
 * this date, failing when required and unset, and returns the opposite of ShowRequired.
 */
using System;

namespace ElsaZa.Models.Entry
{
    public class DateEntry : BaseEntry
    {
        private DateTime? _value;

        public DateTime? Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        public bool Validate()
        {
            ShowRequired = Required && Value.HasValue == false;
            return ShowRequired == false;
        }
    }
}
