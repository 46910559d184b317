/*
 * Builds the prize catalog screen in code and makes it the page's content. A RelativeLayout holds
 * three layers: a pull-to-refresh grid of prizes, a search and filter header, and a floating
 * categories button. Because they are added in that order, the header and the button draw above
 * the list. Almost every control gets its data, commands and visibility through bindings by path,
 * so the page's BindingContext must expose those names. Styles and colors come from application
 * resources through GetResource, which throws when a key is missing.
 */
using FormsControls.Base;
using ElsaZa.Controls;
using ElsaZa.ViewModels.PrizeCatalog;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    public partial class PrizesPage : ContentPage, IAnimationPage
    {
        #region FIELDS
        private bool isLoaded;
        /// <summary>
        /// Root view built by BuildLayout; the RelativeLayout with all three layers becomes its
        /// Body.
        /// </summary>
        private BaseLayout baseLayout;
        /// <summary>
        /// Main prize grid; it is the only child of the RefreshView, and its Scrolled event is
        /// routed to prizes_Scrolled.
        /// </summary>
        private CollectionView prizes;
        /// <summary>
        /// Dot indicator placed under the horizontal popular-prizes strip in the list header.
        /// </summary>
        private IndicatorView indicatorPPView;
        /// <summary>
        /// Overlaid search header; its vertical position comes from the HeaderPositionY binding
        /// instead of a fixed constraint.
        /// </summary>
        private Grid header;
        private StandardEntry searchEntry;
        private Image searchButton;
        private Image cancelButton;
        #endregion FIELDS

        #region METHODS
        #region METHODS-LAYOUT
        /// <summary>
        /// Builds the page in code: a refreshable prize grid whose header holds the popular-prizes
        /// strip, then a search header and a category button added after it so they draw above the
        /// list. The grid's items use prizeTemplate (ItemPrize of PrizesPage.xaml).
        /// </summary>
        private void BuildLayout(DataTemplate prizeTemplate)
        {
            // The navigation bar is hidden so the custom header is the top of the screen.
            NavigationPage.SetHasNavigationBar(this, false);

            // RelativeLayout lets children overlap, each placed by its own constraints, which the
            // header and the floating button rely on.
            var relativeLayout = new RelativeLayout();

            // Pull-to-refresh wrapper around the prize list
            var refreshView = new RefreshView
            {
                BackgroundColor = Color.White,
                RefreshColor = (Color)GetResource("Gray3")
            };
            // IsRefreshing is a two-way property: a pull sets it to true and runs ReloadCommand,
            // and the view model must set it back to false to stop the spinner.
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
            refreshView.SetBinding(RefreshView.CommandProperty, "ReloadCommand");
            // The list fills the whole parent, so the 80-high header overlays its top rather than
            // pushing it down.
            RelativeLayout.SetWidthConstraint(refreshView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(refreshView, Constraint.RelativeToParent(parent => parent.Height));

            prizes = new CollectionView();
            prizes.Scrolled += prizes_Scrolled;
            // Incremental loading: when the number of items not yet scrolled into view falls to
            // ItemTresholdTrans, ItemTresholdCommand runs. For example, with a threshold of 4 and
            // 40 items, it fires as item 36 appears.
            prizes.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTresholdTrans");
            prizes.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdCommand");
            prizes.SetBinding(ItemsView.ItemsSourceProperty, "Prizes");
            var prizesLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);
            // The column count comes from TableNumColumns; a value of 2 lays the prizes out two
            // per row.
            prizesLayout.SetBinding(GridItemsLayout.SpanProperty, "TableNumColumns");
            prizes.ItemsLayout = prizesLayout;

            // List header with the popular prizes
            var listHeader = new Grid { VerticalOptions = LayoutOptions.Center };
            // This first header row stays empty and is 80 high, the same height as the overlaid
            // search header, so the popular strip starts just below that header.
            listHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            listHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The horizontal gradient runs left to right. The first stop sits at 0.1, so the
            // leftmost tenth is the solid first color.
            var popularLayout = new StackLayout
            {
                Padding = new Thickness(0, 16),
                Spacing = 13,
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(1, 0),
                    GradientStops =
                    {
                        new GradientStop(Color.FromHex("#8C1A5C"), 0.1f),
                        new GradientStop(Color.FromHex("#9F1860"), 0.5f),
                        new GradientStop(Color.FromHex("#EE1527"), 1f)
                    }
                }
            };
            // The popular strip goes in row 1, under the empty spacer row.
            Grid.SetRow(popularLayout, 1);

            var popularTitle = new Label
            {
                Text = "Premios Populares",
                Padding = new Thickness(24, 0),
                Style = (Style)GetResource("ParagraphBold3White")
            };
            popularLayout.Children.Add(popularTitle);

            // Horizontal 80-high strip; the DataTemplate calls LoadPopularPrizeTemplate to create
            // a view for each item it shows.
            var popularPrizes = new CollectionView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                HeightRequest = 80,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = new DataTemplate(LoadPopularPrizeTemplate)
            };
            popularPrizes.SetBinding(ItemsView.ItemsSourceProperty, "PopularPrizeList");
            popularLayout.Children.Add(popularPrizes);

            indicatorPPView = new IndicatorView
            {
                IndicatorColor = (Color)GetResource("Gray2"),
                SelectedIndicatorColor = Color.White
            };
            popularLayout.Children.Add(indicatorPPView);

            listHeader.Children.Add(popularLayout);
            // Because the popular strip is the grid's Header, it scrolls away together with the
            // prizes.
            prizes.Header = listHeader;
            prizes.ItemTemplate = prizeTemplate;

            refreshView.Content = prizes;
            ((ICollection<View>)relativeLayout.Children).Add(refreshView);

            // Search and filter header
            header = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 5,
                BackgroundColor = (Color)GetResource("Gray5")
            };
            // The bound value must be a Constraint, since that is this attached property's type.
            // This lets the view model move the header while the width and height constraints
            // below stay fixed.
            header.SetBinding(RelativeLayout.YConstraintProperty, "HeaderPositionY");
            RelativeLayout.SetWidthConstraint(header, Constraint.RelativeToParent(parent => parent.Width));
            // The fixed height of 80 equals the two rows (40 + 35) plus the 5 of RowSpacing.
            RelativeLayout.SetHeightConstraint(header, Constraint.Constant(80));
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var searchGrid = new Grid
            {
                Margin = new Thickness(0, 5, 0, 0),
                RowSpacing = 0
            };
            // The search row spans both header columns; inside it, column 0 takes the remaining
            // width and column 1 sizes to the filter button.
            Grid.SetColumnSpan(searchGrid, 2);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            searchEntry = new StandardEntry();
            searchEntry.Keyboard = (Keyboard)GetResource("NoCapitalizationKeyboard");
            // The search and cancel images share column 0 with the entry and sit over its right
            // end, so the wider right padding keeps typed text from running under them.
            searchEntry.SetValue(StandardEntry.PaddingProperty, new Thickness(15, 0, 30, 0));
            searchEntry.Margin = new Thickness(20, 0, 11, 0);
            searchEntry.Style = (Style)GetResource("Paragraph2");
            searchEntry.BorderColor = (Color)GetResource("Gray1");
            searchEntry.SetValue(StandardEntry.BorderThicknessProperty, 1);
            searchEntry.SetValue(StandardEntry.CornerRadiusProperty, 5);
            searchEntry.Placeholder = "Buscar Premios";
            searchEntry.TextChanged += searchEntry_TextChanged;
            searchEntry.BackgroundColor = Color.Transparent;
            // Entry text is two-way, so typing updates SearchText, and clearing SearchText in the
            // view model empties the field.
            searchEntry.SetBinding(Entry.TextProperty, "SearchText");
            searchEntry.HeightRequest = 36;
            searchGrid.Children.Add(searchEntry);

            searchButton = new Image
            {
                Margin = new Thickness(0, 1, 3, 1),
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.End,
                Source = "btn_busqueda_rectangulo",
                IsVisible = false
            };
            // The search image starts hidden and is shown only while SearchText equals the empty
            // string. A null SearchText does not match, so the image stays hidden in that case.
            var searchButtonTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("SearchText"),
                Value = ""
            };
            searchButtonTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            searchButton.Triggers.Add(searchButtonTrigger);
            searchGrid.Children.Add(searchButton);

            cancelButton = new Image
            {
                Margin = new Thickness(0, 1, 3, 1),
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.End,
                Source = "btn_cerrar_rectangulo"
            };
            var cancelTap = new TapGestureRecognizer();
            // Taps on the cancel image go to TapGestureRecognizer_Tapped_3.
            cancelTap.Tapped += TapGestureRecognizer_Tapped_3;
            cancelButton.GestureRecognizers.Add(cancelTap);
            // This trigger is the mirror of the search image's trigger, so for any SearchText
            // value exactly one of the two images is visible.
            var cancelButtonTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("SearchText"),
                Value = ""
            };
            cancelButtonTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            cancelButton.Triggers.Add(cancelButtonTrigger);
            searchGrid.Children.Add(cancelButton);

            var filterButton = new Button
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 20, 0),
                ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 10),
                Text = "Filtrar",
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)GetResource("Paragraph4"),
                VerticalOptions = LayoutOptions.Center,
                ImageSource = "ico_sort.png"
            };
            // The filter button takes column 1 of the search row and runs ShowFilterCommand when
            // pressed.
            Grid.SetColumn(filterButton, 1);
            filterButton.SetBinding(Button.CommandProperty, "ShowFilterCommand");
            searchGrid.Children.Add(filterButton);

            header.Children.Add(searchGrid);

            var numPrizesLabel = new Label
            {
                Margin = new Thickness(0, 0, 20, 0),
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)GetResource("Paragraph5")
            };
            Grid.SetRow(numPrizesLabel, 1);
            Grid.SetColumn(numPrizesLabel, 1);
            // The format groups thousands with the current culture's separator, so a NumPrizes of
            // 1234 shows as "1,234 productos encontrados" in English cultures. The label sits in
            // row 1, column 1.
            numPrizesLabel.SetBinding(Label.TextProperty, new Binding("NumPrizes", stringFormat: "{0:#,##0} productos encontrados"));
            header.Children.Add(numPrizesLabel);

            var categoryLabel = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                MaxLines = 2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)GetResource("ClassicCoke"),
                Style = (Style)GetResource("ParagraphBold5")
            };
            // The category label shares row 1 with the count, in column 0, and wraps to at most
            // two lines.
            Grid.SetRow(categoryLabel, 1);
            categoryLabel.SetBinding(Label.TextProperty, "CategoryLabel");
            header.Children.Add(categoryLabel);

            ((ICollection<View>)relativeLayout.Children).Add(header);

            // Floating categories button
            var categoryFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 16f,
                BackgroundColor = Color.Black
            };
            // The frame is pinned to the bottom-right corner. With a parent 400 wide and 700 high,
            // it sits at x 190 and y 630; its 200 by 60 size leaves a 10-unit gap to the right and
            // bottom edges.
            RelativeLayout.SetYConstraint(categoryFrame, Constraint.RelativeToParent(parent => parent.Height - 70));
            RelativeLayout.SetXConstraint(categoryFrame, Constraint.RelativeToParent(parent => parent.Width - 210));
            RelativeLayout.SetWidthConstraint(categoryFrame, Constraint.Constant(200));
            RelativeLayout.SetHeightConstraint(categoryFrame, Constraint.Constant(60));
            var categoryTap = new TapGestureRecognizer();
            // Tapping anywhere on the frame runs ShowCategoryFilterCommand.
            categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowCategoryFilterCommand");
            categoryFrame.GestureRecognizers.Add(categoryTap);

            var categoryLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            categoryLayout.Children.Add(new Image
            {
                Source = "ico_categoria_fab",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            });
            categoryLayout.Children.Add(new Label
            {
                Text = "CATEGORÍAS",
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)GetResource("Paragraph1"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White
            });
            categoryFrame.Content = categoryLayout;

            ((ICollection<View>)relativeLayout.Children).Add(categoryFrame);

            // The RelativeLayout becomes the BaseLayout's Body, and the BaseLayout becomes the
            // page content.
            baseLayout = new BaseLayout();
            baseLayout.Body = relativeLayout;
            Content = baseLayout;
        }

        /// <summary>
        /// Reads Application.Current, so it can only be used once the application object exists.
        /// The casts at its call sites throw if a resource has a different type.
        /// </summary>
        private static object GetResource(string key)
        {
            // Throws KeyNotFoundException if the key is absent from the application resources.
            // TryGetValue, unlike the indexer, also looks into the dictionaries merged from a Source.
            return Application.Current.Resources.TryGetValue(key, out var value) ? value : throw new KeyNotFoundException(key);
        }
        #endregion

        #region METHODS-GRID
        /// <summary>
        /// Factory for the popular-prizes DataTemplate; each call returns a new view instance.
        /// </summary>
        private static object LoadPopularPrizeTemplate()
        {
            return new Templates.Lists.PopularPrizeTemplate();
        }
        #endregion



        #region METHODS-ANIMATIONPAGE
        /// <summary>
        /// Member of IAnimationPage; the body is empty, so nothing runs when the page's appearing
        /// animation starts.
        /// </summary>
        public void OnScreenAppearing()
        {
        }
        #endregion
        #endregion METHODS
    }
}
