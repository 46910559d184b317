using ElsaZa.Common;
using ElsaZa.Host;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Session;
using ElsaZa.ViewModels;
using ElsaZa.ViewModels.PrizeCatalog;
using ElsaZa.Views.PrizeCatalog;
using ElsaZa.Views.Templates.Entry;
using Xamarin.Forms;

namespace ElsaZa.Tests.Benefits
{
    /// <summary>
    /// Goes through the Benefits tab as the user does: the app started with a saved log-in, the
    /// buttons tapped, the page shown next read from the tab's stack or the modal stack.
    /// </summary>
    internal static class Tab
    {
        /// <summary>
        /// The app started as the customer, with an empty cart and no catalog filter.
        /// </summary>
        public static global::ElsaZa.App Start(string baseUrl, string username, string password)
        {
            AppHost.Install();
            AppHost.Launch(baseUrl);
            AppHost.OnMainAsync(() => Principal.Shared.SetToken(username, password)).Wait();
            Cart.Current.CleanCart();
            PrizesViewModel.StaticFilter = new PrizesViewModel.Filter();
            return AppHost.Launch(baseUrl);
        }

        public static T Top<T>() where T : Page => Assert.IsType<T>(NavigationHolder.Shared.BenefitsNavigation.NavigationStack.Last());

        /// <summary>
        /// "VER TODOS LOS PREMIOS" on the Benefits home.
        /// </summary>
        public static PrizesViewModel OpenCatalog()
        {
            AppHost.OnMainAsync(() => BenefitsViewModel.Shared.Init()).Wait();
            AppHost.OnMain(() => BenefitsViewModel.Shared.PrizesCatalogCommand.Execute(null));
            return Top<PrizesPage>().ViewModel;
        }

        /// <summary>
        /// "Filtrar" on the catalog: the filter, shown modally.
        /// </summary>
        public static FilterPage OpenFilter(PrizesViewModel catalog)
        {
            AppHost.OnMain(() => catalog.ShowFilterCommand.Execute(null));
            return Assert.IsType<FilterPage>(Application.Current.MainPage.Navigation.ModalStack.Last());
        }

        /// <summary>
        /// A tap on the prize's card in the catalog.
        /// </summary>
        public static PrizeDetailViewModel OpenDetail(PrizesViewModel catalog, long prizeId)
        {
            AppHost.OnMain(() => catalog.ShowDetailCommand.Execute(catalog.Prizes.Single(it => it.Id == prizeId)));
            Until(() => NavigationHolder.Shared.BenefitsNavigation.NavigationStack.Last() is PrizeDetailPage page && page.ViewModel.ReviewLabel != "Reseñas ()");
            return Top<PrizeDetailPage>().ViewModel;
        }

        /// <summary>
        /// After a tap whose work goes on with calls to the server: waits (10 s at most) until the
        /// app shows what the test expects, then until it settles.
        /// </summary>
        public static void Until(Func<bool> shown)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!Phone.Run(shown) && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(50);
            }
            AppHost.Settle();
        }

        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element
        {
            return Phone.Run(() => All(root).OfType<T>().First(it => match == null || match(it)));
        }

        private static IEnumerable<Element> All(Element element)
        {
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(All));
        }

        /// <summary>
        /// The filter's field of a price bound (what the user types in).
        /// </summary>
        public static EntryFormView Price(FilterPage filter, Models.Entry.NumberEntry bound)
        {
            return All(filter).OfType<EntryFormView>().First(it => it.Field == bound);
        }

        /// <summary>
        /// Taps the page's button with that text.
        /// </summary>
        public static void Tap(Page page, string text)
        {
            var button = Find<Button>(page, it => it.Text == text);
            AppHost.OnMain(() => ((IButtonController)button).SendClicked());
        }

        /// <summary>
        /// The text of the black toast shown over the view model's page.
        /// </summary>
        public static string BlackToast(BaseViewModel viewModel)
        {
            var toast = Find<Views.Templates.Modal.ToastBlackModal>(viewModel.BaseContainer);
            return Phone.Run(() => toast.FindByName<Label>("labelText").Text);
        }
    }
}
