/*
 * Checks that every notification switch starts off. Turning on email and saving then clears the
 * pending change and writes the three switches into the customer's dynamic fields. The switches
 * read the same again when the page is reopened and after the app is launched anew.
 */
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
        public void SavePreferences_KeepsThemForTheNextVisit_AndAfterARestart()
        {
            var (_, account) = AccountTab.Open(baseUrl, "maria.lopez", "Lideres2026");

            AppHost.OnMain(() => account.ViewModel.ShowSettingsCommand.Execute(null));
            var settings = Assert.IsType<SettingsPage>(AccountTab.Top).ViewModel;
            // All switches off with nothing pending is the starting state the later checks compare
            // against.
            Assert.False(settings.ByApp || settings.ByEmail || settings.ByPhone || settings.HasChanges);

            AppHost.OnMain(() =>
            {
                settings.ByEmail = true;
                settings.SaveCommand.Execute(null);
            });
            AccountTab.Until(() => !settings.HasChanges);
            Assert.Equal("Preferencias guardadas", AccountTab.BlackMessage(settings));
            // Each id holds one switch as "0" or "1", read in the order of the ids. Single fails
            // if an id is missing or repeated.
            Assert.Equal(new[] { "0", "1", "0" }, new[] { 2467L, 2468L, 2469L }.Select(id => CustomerProfile.Instance.DynamicFields.Single(it => it.Id == id).Value));

            // Popping first means the command pushes a new page, whose view model reads the
            // switches again rather than keeping the edited ones.
            AppHost.OnMain(() => NavigationHolder.Shared.MyAccountNavigation.PopAsync());
            AppHost.OnMain(() => account.ViewModel.ShowSettingsCommand.Execute(null));
            var again = Assert.IsType<SettingsPage>(AccountTab.Top).ViewModel;
            Assert.Equal((false, true, false), (again.ByApp, again.ByEmail, again.ByPhone));

            // The app started again: the switches as the server kept them.
            (_, account) = AccountTab.Launch(baseUrl);
            AppHost.OnMain(() => account.ViewModel.ShowSettingsCommand.Execute(null));
            var restarted = Assert.IsType<SettingsPage>(AccountTab.Top).ViewModel;
            Assert.Equal((false, true, false), (restarted.ByApp, restarted.ByEmail, restarted.ByPhone));
        }
    }
}
