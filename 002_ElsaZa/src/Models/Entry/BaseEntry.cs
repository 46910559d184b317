/*
 * Base model for a form field, binding label, text value, read-only state, visibility and a
 * validation message, each raising a property change through BaseNotificationChangedModel when
 * set. Required and Show start as true, so a new field is mandatory and visible until told
 * otherwise. Subclasses add their own Validate methods that reuse ShowRequired and Message to
 * report errors.
 */
using System;
using Xamarin.Forms;

namespace ElsaZa.Models.Entry
{
    public class BaseEntry : BaseNotificationChangedModel
    {
        private string _label;
        private string _text;
        private bool _isReadOnly;
        private bool _showRequired;
        private string _message;

        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
                OnPropertyChanged("Label");
            }
        }

        public string Value
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                OnPropertyChanged("Value");
            }
        }

        public bool Required
        {
            get
            {
                return _required;
            }
            set
            {
                _required = value;
                OnPropertyChanged("Required");
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        public bool ShowRequired
        {
            get
            {
                return _showRequired;
            }
            set
            {
                _showRequired = value;
                OnPropertyChanged("ShowRequired");
            }
        }

        public bool Show
        {
            get
            {
                return _show;
            }
            set
            {
                _show = value;
                OnPropertyChanged("Show");
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        private bool _required = true;
        private bool _show = true;

        /// <summary>
        /// Passes when the field is optional or its text has non-whitespace characters, so a
        /// required value of "  " fails. Message is set on every call and ShowRequired flags the
        /// failure. Since it is not virtual, a call through a BaseEntry reference runs this check,
        /// not a subclass's Validate.
        /// </summary>
        public bool Validate()
        {
            var isValid = !Required || (Value != null && Value.Trim() != "");
            Message = "Este campo es obligatorio";
            ShowRequired = !isValid;
            return isValid;
        }
    }
}
