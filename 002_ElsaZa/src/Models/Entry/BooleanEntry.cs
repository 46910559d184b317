/*
 * Checkbox-style field with an Id, a notifying Value and Label, and a ShowMessage flag used to
 * report validation.
 */
namespace ElsaZa.Models.Entry
{
    public class BooleanEntry : BaseNotificationChangedModel
    {
        private bool _value;
        private string _label;
        private bool _showMessage;

        public long Id { get; set; }
        public bool Value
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

        public bool Required { get; set; }

        public bool ShowMessage
        {
            get
            {
                return _showMessage;
            }
            set
            {
                _showMessage = value;
                OnPropertyChanged("ShowMessage");
            }
        }

        /// <summary>
        /// A required entry passes only when Value is true and an optional one always passes;
        /// ShowMessage is set to the opposite of the result, so it turns off again once the box is
        /// checked and validated. Required does not notify when changed.
        /// </summary>
        public bool Validate()
        {
            var isValid = !Required || Value;
            ShowMessage = !isValid;
            return isValid;
        }
    }
}
