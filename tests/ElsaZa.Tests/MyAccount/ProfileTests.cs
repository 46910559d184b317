/*
 * Opens personal information from the account tab and checks the contact fields and the single
 * physical address the page loads. It then changes the mobile number and saves, and confirms the
 * change through the shared customer profile and the account page's message.
 */
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using ElsaZa.Views.UserInfo;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// Personal information: the contact fields and the shipping address of the customer, and
    /// saving them.
    /// </summary>
    public class ProfileTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        /// <summary>
        /// xUnit shares one server across the class, and only its base URL is kept because each
        /// test opens the app against it.
        /// </summary>
        public ProfileTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        [Fact]
        public void UpdateProfile_SavesContactFieldsThenAccountSaysSo()
        {
            var (_, account) = AccountTab.Open(baseUrl, "maria.lopez", "Lideres2026");

            AppHost.OnMain(() => account.ViewModel.PersonalInfoCommand.Execute(null));
            var profile = Assert.IsType<ProfilePage>(AccountTab.Top).ViewModel;
            // The page loads after it is pushed. Waiting until IsBusy drops and one address has
            // arrived keeps the asserts below from reading an empty page.
            AccountTab.Until(() => !profile.IsBusy && profile.Addresses.Count == 1);

            Assert.Equal("maria.lopez@correo.example", profile.Customer.Email.Value);
            Assert.Equal("5556781234", profile.Customer.Phone.Value);
            Assert.False(profile.Customer.MobilePhone.IsReadOnly);
            var address = Assert.IsType<PhysicalAddress>(profile.Addresses[0]);
            Assert.Equal(("Av. Insurgentes Sur", "Del Valle Sur", "Benito Juárez", "Ciudad de México"),
                (address.Street, address.Colony, address.Municipality, address.State));

            AppHost.OnMain(() =>
            {
                profile.Customer.MobilePhone.Value = "5511122233";
                profile.UpdateCommand.Execute(null);
            });
            // Saving returns to the account page. Waiting for that and for IsBusy to drop keeps
            // the profile from being read mid-save.
            AccountTab.Until(() => AccountTab.Top == account && !profile.IsBusy);

            // The profile is read back from the server after the change.
            Assert.Equal("5511122233", CustomerProfile.Instance.MobileNumber);
            Assert.Equal("Perfil Actualizado", AccountTab.BlackMessage(account.ViewModel));
        }
    }
}
