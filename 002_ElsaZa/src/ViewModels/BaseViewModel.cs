using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ElsaZa.Models.Template;
using ElsaZa.Views;
using ElsaZa.Views.Templates.Modal;
using Xamarin.Forms;

namespace ElsaZa.ViewModels
{
    /// <summary>
    /// Base of the view models: property-change plumbing, the busy flag the layouts bind, and the
    /// toasts shown over the page's layout (BaseContainer, which the page hands over).
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        /// <summary>
        /// The page's outer layout; toasts are laid over it.
        /// </summary>
        public RelativeLayout BaseContainer { get; set; }

        /// <summary>
        /// The app's version, shown in the test banner.
        /// </summary>
        public string Version => typeof(BaseViewModel).Assembly.GetName().Version.ToString();

        /// <summary>
        /// Commands of the header every page shows (BaseLayout): the cart button, the bell and the
        /// bar that ends a client's session. The area that owns each page sets it.
        /// </summary>
        public Command GoToKartCommand { get; set; } = new Command(PrizeCatalog.CartViewModel.GoToKart);
        public Command GoToNotificationCommand { get; set; } = new Command(async () => await Application.Current.MainPage.Navigation.PushModalAsync(new NotificationsPage(), true));
        public Command CloseClientSessionCommand { get; set; } = new Command(() => ElsaZa.Session.Principal.Shared.CloseSessionSSO());

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Shows a toast with a title over the lower part of the page.
        /// </summary>
        public void ShowToastModal(string title, string message, ToastModal.Type type)
        {
            var toast = Overlay(() => new ToastModal(), 120, 0.75);
            toast?.ShowModal(title, message, type);
        }

        /// <summary>
        /// Shows a short black message, e.g. "Preferencias guardadas".
        /// </summary>
        public void ShowBlackModal(string message)
        {
            var toast = Overlay(() => new ToastBlackModal(), 60, 0.8);
            toast?.ShowModal(message);
        }

        /// <summary>
        /// Opens the modal laid over the whole page with body in it; action runs once it is closed.
        /// </summary>
        public void ShowMainModal(View body, MainModalProtocol action = null)
        {
            if (BaseContainer == null)
            {
                return;
            }

            var modal = BaseContainer.Children.OfType<MainModalView>().FirstOrDefault();
            if (modal == null)
            {
                modal = new MainModalView();
                BaseContainer.Children.Add(modal,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(parent => parent.Width),
                    Constraint.RelativeToParent(parent => parent.Height));
            }
            modal.Body = body;
            modal.Interface = action;
            modal.OpenModal();
        }

        /// <summary>
        /// The toast of that kind already over the page, or a new one laid over its full width.
        /// Without a page there is nothing to show it on.
        /// </summary>
        private T Overlay<T>(Func<T> create, double height, double top) where T : View
        {
            if (BaseContainer == null)
            {
                return null;
            }

            var toast = BaseContainer.Children.OfType<T>().FirstOrDefault();
            if (toast == null)
            {
                toast = create();
                BaseContainer.Children.Add(toast,
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(parent => parent.Height * top),
                    Constraint.RelativeToParent(parent => parent.Width),
                    Constraint.Constant(height));
            }
            return toast;
        }
    }
}
