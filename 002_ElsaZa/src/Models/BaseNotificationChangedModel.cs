using System.ComponentModel;

namespace ElsaZa.Models
{
    /// <summary>
    /// Base for models bound to the views: raises PropertyChanged for the name it is given.
    /// </summary>
    public class BaseNotificationChangedModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
