using ElsaZa.Common;
using ElsaZa.Models.Profile;
using ElsaZa.Views.MyAccount;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// Notification preferences, kept by the server as the customer's dynamic fields.
    /// </summary>
    public class SettingsTests : IClassFixture<StandInFixture>
    {
        private readonly string baseUrl;

        public SettingsTests(StandInFixture server)
        {
            baseUrl = server.BaseUrl;
        }

        [Fact]
        public void SavePreferences_KeepsThemForTheNextVisit()
        {
            var (_, account) = AccountTab.Open(baseUrl, "maria.lopez", "Lideres2026");
            // The dynamic-field ids of the app's test environment; its production settings leave
            // all three at 0 (see the note of issue 7).
            var config = Configuration.Configuration.Instance;
            (config.NotificationApp, config.NotificationEmail, config.NotificationPhone) = (2467, 2468, 2469);

            AppHost.OnMain(() => account.ViewModel.ShowSettingsCommand.Execute(null));
            var settings = Assert.IsType<SettingsPage>(AccountTab.Top).ViewModel;
            Assert.False(settings.ByApp || settings.ByEmail || settings.ByPhone || settings.HasChanges);

            AppHost.OnMain(() =>
            {
                settings.ByEmail = true;
                settings.SaveCommand.Execute(null);
            });
            AccountTab.Until(() => !settings.HasChanges);
            Assert.Equal("Preferencias guardadas", AccountTab.BlackMessage(settings));
            Assert.Equal(new[] { "0", "1", "0" }, new[] { 2467L, 2468L, 2469L }.Select(id => CustomerProfile.Instance.DynamicFields.Single(it => it.Id == id).Value));

            AppHost.OnMain(() => NavigationHolder.Shared.MyAccountNavigation.PopAsync());
            AppHost.OnMain(() => account.ViewModel.ShowSettingsCommand.Execute(null));
            var again = Assert.IsType<SettingsPage>(AccountTab.Top).ViewModel;
            Assert.Equal((false, true, false), (again.ByApp, again.ByEmail, again.ByPhone));
        }
    }
}
