/*
 * Shows a carousel of prizes and lets the user search it. Each item view is built in code and
 * bound to a Prize. A tap compares the user's points with the prize's value and shows either an
 * info popover or a confirmation through the view model. Scrolling close to the end of the loaded
 * items asks the view model for the next page, and each added child updates the indicator dots.
 * The search controls swap the button visibility, collapse header column 2 and filter through the
 * view model; an app-wide search event can also open the search.
 */
using FormsControls.Base;
using ElsaZa.Middlewares;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Services;
using ElsaZa.ViewModels.PrizeCatalog;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using static ElsaZa.Models.Catalogs.TableFields;
using static ElsaZa.Models.Catalogs.UtilPeople;

namespace ElsaZa.Views.PrizeCatalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrizesPage : ContentPage, IAnimationPage
    {
        private PrizesViewModel _viewModel;
        private bool showResult = false;

        public PrizesPage(PrizesViewModel viewModel)
        {
            InitializeComponent();
            // The template callback builds a new view tree for each item, and the item's Prize
            // becomes its BindingContext.
            prizes.ItemTemplate = new DataTemplate(CreatePrizeItem);
            _viewModel = viewModel;
            BindingContext = viewModel;

            prizes.ChildAdded += Prizes_ChildAdded;
            prizes.Scrolled += Prizes_Scrolled;
            App.VM.EventSearchAction += EventSearchAction;

            // The returned task is not awaited, so the constructor finishes before
            // SendPointsAction does.
            QrAction(_viewModel.PointsInfo);
        }

        private View CreatePrizeItem()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped_2;
            // Binding "." passes the whole Prize as the parameter, but the handler reads the
            // sender's BindingContext instead.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var image = new Image
            {
                Margin = new Thickness(10, 0, 5, 0)
            };
            Grid.SetColumn(image, 0);
            image.SetBinding(Image.SourceProperty, "ImageURL");

            var nameLabel = new Label
            {
                MaxLines = 2,
                Style = FindStyle("Paragraph5")
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");

            var pointsLabel = new Label
            {
                Style = FindStyle("ParagraphBold5Classic")
            };
            // N0 adds group separators and no decimals, so 12500 shows as "12,500 pts" in an en-US
            // culture.
            pointsLabel.SetBinding(Label.TextProperty, new Binding("Points", stringFormat: "{0:N0} pts"));

            var info = new StackLayout
            {
                Padding = new Thickness(16),
                Children = { nameLabel, pointsLabel }
            };
            Grid.SetColumn(info, 1);

            var content = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(80) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { image, info }
            };

            var frame = new Frame
            {
                Margin = new Thickness(8, 0),
                Style = FindStyle("FrameCarouselItem"),
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 300,
                Content = content
            };
            frame.GestureRecognizers.Add(tap);

            return new ContentView
            {
                Content = frame
            };
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked before application resources, so a page-level key
            // overrides an app-level one.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            return null;
        }

        private void Prizes_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // With 20 prizes loaded and first visible index 16, restantes is 4, so the next page
            // is requested. Every scroll event below the threshold calls NextPage again.
            int restantes = _viewModel.Prizes.Count - e.FirstVisibleItemIndex;
            if (restantes < 5)
            {
                _viewModel.NextPage();
            }
        }

        private void Prizes_ChildAdded(object sender, ElementEventArgs e)
        {
            if (prizes.ItemsSource != null)
            {
                //IndicatorView
                int defItems = (int)(prizes.Width / 300);
                // If there are no more prizes than fit on screen, the fitting count is used;
                // otherwise one dot is shown per prize.
                indicatorPPView.MaximumVisible = _viewModel.Prizes.Count <= defItems ? defItems : _viewModel.Prizes.Count;
                indicatorPPView.Count = _viewModel.Prizes.Count;
                indicatorPPView.IndicatorsShape = IndicatorShape.Square;
            }
        }

        private void TapData_Tapped(object sender, EventArgs e)
        {
            var viewCell = sender as Grid;
            var data = viewCell.BindingContext as Prize;
            _viewModel.Characteristic = data.Characteristic;
            // Points and value are both truncated to int. For example, 450 points against 500
            // gives true, which opens the info popover.
            _viewModel.NotCanAvance = (int)_viewModel.PointsStatistics.Statistics[StatisticResume.Points] < (int)_viewModel.Characteristic.Value;
            if (_viewModel.NotCanAvance)
            {
                // The true && part has no effect, so the popover opens only when Paginate is
                // false.
                _viewModel.ShowInfoPopover = true && !_viewModel.Paginate;
            }
            else
            {
                _viewModel.ShowConfirmPopover = true;
                _viewModel.MessageConfirm = "¿Quiere Avanzar?";
            }
        }


        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            cancelButton.IsVisible = true;
            searchButton.IsVisible = false;
            // A zero star width gives column 2 no space, making room for the search controls.
            header.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
            EventSearch();
        }

        private void OpenSearch(object sender, EventArgs e)
        {
            OpenSearch();
        }

        private void CancelButton_Tapped(object sender, EventArgs e)
        {
            cancelButton.IsVisible = false;
            searchButton.IsVisible = true;
            searchEntry.IsVisible = false;
            header.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
            // Passing null resets the filter. This call is not awaited, unlike the one in
            // SearchEntry_TextChanged.
            _viewModel.FilterPrize(null);
            searchEntry.Text = "";
        }

        private async void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            await _viewModel.FilterPrize(searchEntry.Text);
        }

        private void EventSearch()
        {
            // Turning pagination off also lets TapData_Tapped show its info popover.
            _viewModel.Paginate = false;
        }

        private void EventSearchAction(object sender, EventArgs e)
        {
            OpenSearch();
        }

        private void OpenSearch()
        {
            cancelButton.IsVisible = true;
            searchButton.IsVisible = false;
            searchEntry.IsVisible = true;
            // Focus is called after the entry becomes visible, because a hidden entry cannot take
            // focus.
            searchEntry.Focus();
            header.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
        }

        public void Animate()
        {
            // This restores the opacity that Effects set to 0. Until it runs, the list stays
            // invisible.
            _ = prizes.FadeTo(1, 200, Easing.CubicOut);
        }

        public void Effects()
        {
            prizes.Opacity = 0;
            // TranslationY moves from -200 to 0 over 360 ms at 16 ms steps, so the list slides
            // down into place.
            prizes.Animate("translate", new Animation(v => prizes.TranslationY = v, -200, 0), 16, 360, Easing.CubicOut);
        }

        private void OnTabReselected(object sender, EventArgs e)
        {
            ScrollToPosition(0);
        }

        public async Task QrAction(string message)
        {
            await _viewModel.SendPointsAction(message);
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // The returned task is discarded, so the handler returns at once.
            _ = NotificationPageService.OpenModalOption();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _ = NotificationPageService.OpenModalHistory();
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // This handler is the one wired in CreatePrizeItem. The sender is the item Frame,
            // whose BindingContext comes from the template. Unlike TapData_Tapped, it ignores
            // Paginate.
            var viewCell = sender as View;
            var data = viewCell.BindingContext as Prize;
            _viewModel.Characteristic = data.Characteristic;
            _viewModel.NotCanAvance = (int)_viewModel.PointsStatistics.Statistics[StatisticResume.Points] < (int)_viewModel.Characteristic.Value;
            if (_viewModel.NotCanAvance)
            {
                _viewModel.ShowInfoPopover = true;
            }
            else
            {
                _viewModel.ShowConfirmPopover = true;
                _viewModel.MessageConfirm = "¿Quiere Avanzar?";
            }
        }
    }
}
