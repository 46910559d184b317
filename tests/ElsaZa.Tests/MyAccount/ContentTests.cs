using ElsaZa.Common;
using ElsaZa.Host;
using ElsaZa.ViewModels.MyAccount;
using ElsaZa.Views.MyAccount;
using Xamarin.Forms;

namespace ElsaZa.Tests.MyAccount
{
    /// <summary>
    /// The programme's texts the account opens: terms, privacy notice, prize warranty (the REST
    /// content calls, shown in the info page's web view) and the frequently asked questions.
    /// </summary>
    public class ContentTests : IClassFixture<StandInFixture>
    {
        private readonly MyAccountPage account;

        public ContentTests(StandInFixture server)
        {
            (_, account) = AccountTab.Open(server.BaseUrl, "maria.lopez", "Lideres2026");
        }

        /// <summary>
        /// Taps the command and returns the text the info page it opens shows.
        /// </summary>
        private string Shown<T>(Command command) where T : InfoPage
        {
            AppHost.OnMain(() => command.Execute(null));
            var page = Assert.IsType<T>(AccountTab.Top);
            AccountTab.Until(() => page.FindByName<WebView>("browser").Source is HtmlWebViewSource);
            var html = Phone.Run(() => ((HtmlWebViewSource)page.FindByName<WebView>("browser").Source).Html);
            AppHost.OnMain(() => NavigationHolder.Shared.MyAccountNavigation.PopAsync());
            return html;
        }

        [Fact]
        public void TermsPrivacyAndWarranty_ShowTheServersTexts()
        {
            // data/rest/call_TYC.json, call_AVIPRIVAC.json, call_GARANTIA.json
            Assert.Contains("<p>Los puntos se acumulan por tus compras participantes", Shown<TermsPage>(account.ViewModel.TermsCommand));
            Assert.Contains("<p>Tus datos personales se usan solo para operar", Shown<PrivacyPage>(account.ViewModel.PrivacyCommand));
            Assert.Contains("<p>Los premios físicos tienen 30 días de garantía", Shown<WarrantyPage>(account.ViewModel.WarrantyCommand));
        }

        [Fact]
        public void Questions_ListTheServersQuestionsAndAnswers()
        {
            AppHost.OnMain(() => account.ViewModel.QuestionsCommand.Execute(null));

            var questions = Assert.IsType<QuestionsPage>(AccountTab.Top).ViewModel;
            AccountTab.Until(() => !questions.IsBusy && questions.QuestionList.Count > 0);
            // data/rest/call_FAQ.json
            Assert.Equal(new[] { "¿Cómo acumulo puntos?", "¿Cuándo vencen mis puntos?", "¿Cómo canjeo un premio?" },
                questions.QuestionList.Select(it => it.Question));
            Assert.Equal("A los 12 meses de haberlos recibido.", questions.QuestionList[1].Answer);
        }
    }
}
