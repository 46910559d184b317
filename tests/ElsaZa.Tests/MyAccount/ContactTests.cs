using System.Reflection;
using ElsaZa.ViewModels.MyAccount;
using ElsaZa.Views.MyAccount;
using WSClient;
using Xamarin.Essentials;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// Reaching the programme from the account: the e-mail and phone links, and the message sent
    /// through the alliances contact service (with the token its operator log-in gives).
    /// </summary>
    public class ContactTests : IClassFixture<StandInFixture>
    {
        private readonly global::ElsaZa.App app;
        private readonly MyAccountPage account;

        public ContactTests(StandInFixture server)
        {
            (app, account) = AccountTab.Open(server.BaseUrl, "maria.lopez", "Lideres2026");
            // A new process has no alliances token yet; TokenResource keeps it for the process and
            // has no way to forget it, so the one an earlier test class fetched is dropped here.
            typeof(TokenResource).GetProperty("_alianzas", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TokenResource.Instance, null);
        }

        [Fact]
        public void ContactPage_OpensMailAndDialerWithTheProgrammesContact()
        {
            AppHost.OnMain(() => account.ViewModel.ContactoCommand.Execute(null));
            var contact = Assert.IsType<ContactPage>(AccountTab.Top).ViewModel;

            AppHost.OnMain(() => contact.EmailCommand.Execute(null));
            AccountTab.Until(() => !contact.IsBusy);
            Assert.Equal("mailto:hola@program.example", Launcher.LastOpenedUri);

            AppHost.OnMain(() => contact.PhoneCommand.Execute(null));
            AccountTab.Until(() => !contact.IsBusy);
            Assert.Equal("tel:800 00 00 000", Launcher.LastOpenedUri);
        }

        /// <summary>
        /// Opens the message form from the account, fills it and taps "Enviar".
        /// </summary>
        private (ContactMessagePage Form, ContactMessageViewModel Message) Send(string subject, string text)
        {
            AppHost.OnMain(() => account.ViewModel.SendMessageCommand.Execute(null));
            var form = Assert.IsType<ContactMessagePage>(AppHost.ShownPage(app));
            var message = (ContactMessageViewModel)form.BindingContext;
            AppHost.OnMain(() =>
            {
                message.Subject.Value = subject;
                message.Message.Value = text;
                message.SendCommand.Execute(null);
            });
            return (form, message);
        }

        [Fact]
        public void Message_IsSentAndTheAccountSaysSo()
        {
            Send("Canje pendiente", "Mi licuadora no ha llegado.");
            AccountTab.Until(() => !(AppHost.ShownPage(app) is ContactMessagePage));

            Assert.Equal("Mensaje Enviado", AccountTab.BlackMessage(account.ViewModel));
        }

        [Fact]
        public void Message_WithoutSubject_StaysOpenAndAsksForIt()
        {
            var (form, message) = Send("  ", "Mi licuadora no ha llegado.");

            Assert.Same(form, AppHost.ShownPage(app));
            Assert.True(message.Subject.ShowRequired);
            Assert.Equal("Este campo es obligatorio", message.Subject.Message);
            Assert.False(message.Message.ShowRequired);
        }
    }
}
