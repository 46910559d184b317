/*
 * Picker field holding the selected option, an observable list of options and an ElementChanged
 * event. The event uses custom accessors that record each subscribed handler, so RemoveAllEvents
 * can detach every one without the caller keeping references. Setting Value raises ElementChanged
 * before the Value property change.
 */
using System;
using System.Collections.Generic;
using ElsaZa.Extensions;

namespace ElsaZa.Models.Entry
{
    public class PickerEntry : BaseEntry
    {
        private IPickerObjectSelected _value;
        public RangeObservableCollection<IPickerObjectSelected> Options { get; } = new RangeObservableCollection<IPickerObjectSelected>();
        private event EventHandler _elementChanged;
        private List<EventHandler> delegates = new List<EventHandler>();
        public bool _showRequriedElement = true;

        public IPickerObjectSelected Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                if (_elementChanged != null)
                {
                    // Handlers receive this entry as sender and null as the event arguments, and
                    // run on every assignment, even when the same option is set again.
                    _elementChanged(this, null);
                }

                OnPropertyChanged("Value");
            }
        }

        public event EventHandler ElementChanged
        {
            add
            {
                _elementChanged += value;
                // A handler added twice is listed twice, and each remove takes out one copy,
                // matching how the delegate itself behaves.
                delegates.Add(value);
            }
            remove
            {
                _elementChanged -= value;
                delegates.Remove(value);
            }
        }

        public void RemoveAllEvents()
        {
            foreach (var handler in delegates)
            {
                _elementChanged -= handler;
            }

            delegates.Clear();
        }

        public bool Validate()
        {
            var isValid = !Required || Value != null;
            ShowRequired = !isValid;
            Message = "Este campo es obligatorio";
            return isValid;
        }

        public bool ShowRequriedElement
        {
            get
            {
                return _showRequriedElement;
            }
            set
            {
                _showRequriedElement = value;
                OnPropertyChanged("ShowRequriedElement");
            }
        }
    }
}
