/*
 * Builds a direct prize's modal from the Type it is given. The two form kinds each get their own
 * view model and template in form. Every other kind shows message, with a title and text picked
 * from the kind. Whatever the kind, the chosen view model takes main as its container and becomes
 * the binding context. On iOS the modal is presented over the full screen.
 */
using ElsaZa.ViewModels;
using ElsaZa.ViewModels.DirectPrizes;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.DirectPrizes
{
    /// <summary>
    /// The modal of a direct prize's redemption: the form its kind needs (the certificate's
    /// e-mail or the delivery address), or the result of the redemption.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectPrizeModalPage : ContentPage
    {
        /// <summary>
        /// Only CERTIFICATE and ADRESS open a form; the other three only choose the message shown.
        /// </summary>
        public enum Type
        {
            CERTIFICATE,
            ADRESS,
            SUCCESS_PRIZE,
            SUCCESS_CERTIFICATE,
            FAIL
        }

        public BaseViewModel ViewModel { get; }

        public DirectPrizeModalPage(Type type)
        {
            InitializeComponent();
            switch (type)
            {
                case Type.CERTIFICATE:
                    ViewModel = new CertificatePrizeViewModel();
                    form.Content = new CertificateEmailTemplate();
                    break;
                case Type.ADRESS:
                    ViewModel = new AddressInfoPrizeViewModel();
                    form.Content = new AddressInfoPrizeTemplate();
                    break;
                default:
                    // Success is false only for FAIL; SUCCESS_PRIZE and SUCCESS_CERTIFICATE both
                    // count as success.
                    ViewModel = new MessageViewModal { Success = type != Type.FAIL };
                    message.IsVisible = true;
                    messageTitle.Text = type == Type.FAIL ? "Ocurrió un error" : "¡Felicidades!";
                    // The text is picked in turn: SUCCESS_CERTIFICATE, then SUCCESS_PRIZE, and
                    // FAIL falls to the error text.
                    messageText.Text = type == Type.SUCCESS_CERTIFICATE ? "Tu certificado llegará al correo electrónico que indicaste."
                        : type == Type.SUCCESS_PRIZE ? "Tu premio llegará a la dirección que indicaste."
                        : "No se pudo completar el canje de tu premio, intenta más tarde.";
                    break;
            }
            // Every branch of the switch sets ViewModel, so it is set before it is used here.
            ViewModel.BaseContainer = main;
            BindingContext = ViewModel;
            On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }
    }
}
