/*
 * Text entry that also carries a list of picker options; replacing the whole list raises a change
 * notification for Options, but adding items to the existing list does not.
 */
using System.Collections.Generic;
using ElsaZa.Extensions;

namespace ElsaZa.Models.Entry
{
    public class AutocompleteEntry : BaseEntry
    {

        public List<IPickerObjectSelected> Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
                OnPropertyChanged("Options");
            }
        }

        private List<IPickerObjectSelected> options = new List<IPickerObjectSelected>();
    }
}
