using ElsaZa.Common;
using ElsaZa.Models;
using ElsaZa.Models.Entry;
using ElsaZa.Models.Profile;
using WSClient;
using WSClient.Alianzas.request;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.MyAccount
{
    /// <summary>
    /// The message a customer writes to the programme (ContactMessagePage, which creates this view
    /// model). It goes through the alliances contact service with the customer's contact data, to
    /// the programme's contact address.
    /// </summary>
    public class ContactMessageViewModel : BaseViewModel
    {
        public BaseEntry Subject { get; } = new BaseEntry { Label = "Asunto" };
        public BaseEntry Message { get; } = new BaseEntry { Label = "Mensaje" };

        public Command SendCommand { get; }
        public Command CancelCommand { get; }

        public ContactMessageViewModel()
        {
            SendCommand = new Command(Send);
            CancelCommand = new Command(async () =>
            {
                await NavigationHolder.Shared.MyAccountNavigation.PopModalAsync();
            });
        }

        /// <summary>
        /// Both fields are required. Once sent, the page closes and the account page shows the
        /// confirmation; a refused message keeps the page open with the text written.
        /// </summary>
        public async void Send()
        {
            var subjectValid = Subject.Validate();
            if (!Message.Validate() || !subjectValid || IsBusy)
            {
                return;
            }

            IsBusy = true;
            var response = await new ContactoRQ
            {
                Token = await TokenResource.Instance.Alianzas(),
                Nombre = CustomerProfile.Instance.FullName,
                Celular = CustomerProfile.Instance.MobileNumber,
                EmailRemitente = CustomerProfile.Instance.Email,
                EmailDestinatario = Configuration.Configuration.Instance.ContactEmail,
                Asunto = Subject.Value,
                CuerpoMsj = Message.Value
            }.Send();
            IsBusy = false;

            if (!response.Success)
            {
                await Application.Current.MainPage.DisplayAlert("Ha ocurrido un error", response.Message, "Aceptar");
                return;
            }

            MessageStack.Shared.Put("Mensaje Enviado");
            await NavigationHolder.Shared.MyAccountNavigation.PopModalAsync();
        }
    }
}
