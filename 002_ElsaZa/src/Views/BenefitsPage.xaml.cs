/*
 * Builds the whole benefits screen in code and places it inside a scrolling BaseLayout. The screen
 * has a header with the greeting, the points and a direct-prize badge, followed by sections for
 * trips, popular prizes, ready prizes, featured categories, redeemed prizes, target prizes and
 * promotions. Bindings without an explicit source resolve against the shared BenefitsViewModel.
 * Most sections hide themselves through HideWhen triggers, either when a bound list count is 0 or
 * when the shared Principal reports IsSuper. The constructor must run InitializeComponent before
 * touching baseLayout, and OnAppearing reloads the view model each time the page shows.
 */
using System;
using FFImageLoading.Forms;
using FormsControls.Base;
using ElsaZa.Controls;
using ElsaZa.Models.Benefit;
using ElsaZa.Models.DirectPrize;
using ElsaZa.Models.Profile;
using ElsaZa.Session;
using ElsaZa.ViewModels;
using ElsaZa.ViewModels.PrizeCatalog;
using ElsaZa.Views.Templates.Lists;
using Xamarin.Forms;

namespace ElsaZa.Views
{
    public partial class BenefitsPage : ContentPage, IAnimationPage
    {
        private BaseLayout baseLayout;
        private Label notificationLabel;
        private IndicatorView indicatorEPView;
        private IndicatorView indicatorOPView;
        private IndicatorView indicatorPView;

        public BenefitsViewModel ViewModel { get; }

        public BenefitsPage()
        {
            // Every BenefitsPage binds to this one shared instance, so state set on it by other
            // pages, such as BaseContainer, is shared with them.
            ViewModel = BenefitsViewModel.Shared;
            PageAnimation = new SlidePageAnimation { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromBottom };
            InitializeComponent();
            // baseLayout is only assigned inside InitializeComponent, so this line must come after
            // that call or it throws a NullReferenceException.
            ViewModel.BaseContainer = baseLayout.main;
            // Set after the tree is built; the command and list bindings declared without a source
            // only resolve once this context is in place.
            BindingContext = ViewModel;
        }

        public IPageAnimation PageAnimation { get; }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first, so returning to the page refreshes its
            // lists.
            await ViewModel.Init();
        }

        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var content = new StackLayout { Padding = new Thickness(0, 24), Spacing = 16 };

            // Greeting, points and direct prizes
            var greetingLabel = new Label { Style = FromResources<Style>("Heading") };
            greetingLabel.SetBinding(Label.TextProperty, new Binding("Name", stringFormat: "Hola, {0}", source: CustomerProfile.Instance));
            Grid.SetRow(greetingLabel, 0);
            Grid.SetColumn(greetingLabel, 0);

            var pointsLabel = new Label { Style = FromResources<Style>("Paragraph2") };
            pointsLabel.SetBinding(Label.TextProperty, new Binding("Points", stringFormat: "Tienes {0:#,##0} puntos", source: CustomerProfile.Instance));
            Grid.SetRow(pointsLabel, 1);
            Grid.SetColumn(pointsLabel, 0);

            var directPrizesButton = new ImageButton
            {
                Margin = new Thickness(0, 0, 10, 0),
                Source = "ico_direct_prize.png",
                HeightRequest = 45,
                WidthRequest = 45,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            directPrizesButton.SetBinding(ImageButton.CommandProperty, "DirectPrizesCommand");
            Grid.SetRowSpan(directPrizesButton, 2);
            Grid.SetColumn(directPrizesButton, 1);

            notificationLabel = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                InputTransparent = true,
                Style = FromResources<Style>("ParagraphBold4"),
                TextColor = Color.White
            };
            notificationLabel.SetBinding(Label.TextProperty, new Binding("Quantity", source: DirectPrizeHolder.Shared));

            var notificationFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, -5, 5, 0),
                HasShadow = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 20,
                HeightRequest = 20,
                BackgroundColor = FromResources<Color>("ClassicCoke"),
                CornerRadius = Device.RuntimePlatform == Device.iOS ? 10 : Device.RuntimePlatform == Device.Android ? 35 : 0,
                Triggers = { HideWhen<Frame>(new Binding("Text", source: notificationLabel), "0") },
                Content = notificationLabel
            };
            Grid.SetRowSpan(notificationFrame, 2);
            Grid.SetColumn(notificationFrame, 1);

            var header = new Grid
            {
                Padding = new Thickness(24, 0),
                RowSpacing = 5,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children = { greetingLabel, pointsLabel, directPrizesButton, notificationFrame }
            };
            content.Children.Add(header);

            // Trips
            var travelImage = new CachedImage
            {
                CacheDuration = TimeSpan.FromDays(1),
                Aspect = Aspect.Fill,
                DownsampleToViewSize = true
            };
            travelImage.SetBinding(CachedImage.SourceProperty, "TravelImage");

            var travels = new StackLayout
            {
                Spacing = 13,
                Triggers = { HideWhen<StackLayout>(new Binding("IsSuper", source: Principal.Shared), "True") },
                Children =
                {
                    new Label { Text = "Viajes", Padding = new Thickness(24, 0), Style = FromResources<Style>("ParagraphBold1") },
                    travelImage
                }
            };
            var travelsTap = new TapGestureRecognizer();
            travelsTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowTravelsCommand");
            travels.GestureRecognizers.Add(travelsTap);
            content.Children.Add(travels);

            // Popular prizes
            var popularPrizes = new CollectionView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                HeightRequest = 200,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 0 },
                ItemTemplate = new DataTemplate(LoadPopularPrizeTemplate)
            };
            popularPrizes.SetBinding(ItemsView.ItemsSourceProperty, "PopularPrizeList");

            var popularPrizesSection = new StackLayout
            {
                Padding = new Thickness(0, 16),
                Spacing = 13,
                Children =
                {
                    new Label { Text = "Premios Populares", Padding = new Thickness(24, 0), Style = FromResources<Style>("ParagraphBold3White") },
                    popularPrizes
                }
            };
            Grid.SetRow(popularPrizesSection, 0);

            content.Children.Add(new Frame
            {
                BorderColor = Color.Transparent,
                Style = FromResources<Style>("FrameButton"),
                Content = new Grid
                {
                    Background = new LinearGradientBrush
                    {
                        StartPoint = new Point(0, 1),
                        EndPoint = new Point(1, 0),
                        GradientStops =
                        {
                            new GradientStop(Color.FromRgb(140, 26, 92), 0.1f),
                            new GradientStop(Color.FromRgb(159, 24, 96), 0.3f),
                            new GradientStop(Color.FromRgb(238, 21, 39), 1f)
                        }
                    },
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    Children = { popularPrizesSection }
                }
            });

            // Prizes ready to redeem
            content.Children.Add(new Label
            {
                Margin = new Thickness(20, 0),
                Text = "Premios listos para canjear",
                Style = FromResources<Style>("Heading3"),
                Triggers = { HideWhen<Label>(new Binding("ReadyPrizes.Count"), "0") }
            });

            var readyPrizes = new StackLayout();
            readyPrizes.SetBinding(BindableLayout.ItemsSourceProperty, "ReadyPrizes");
            BindableLayout.SetItemTemplate(readyPrizes, new DataTemplate(LoadReadyPrizeTemplate));
            content.Children.Add(readyPrizes);

            var catalogButton = new RoundedButton
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = "VER TODOS LOS PREMIOS",
                WidthRequest = 250
            };
            catalogButton.SetBinding(Button.CommandProperty, "PrizesCatalogCommand");
            content.Children.Add(catalogButton);

            // Featured categories
            content.Children.Add(new Label
            {
                Margin = new Thickness(20, 0),
                Text = "Categorías Destacadas",
                Style = FromResources<Style>("Heading3"),
                Triggers = { HideWhen<Label>(new Binding("Banners.Count"), "0") }
            });

            var banners = new StackLayout();
            banners.SetBinding(BindableLayout.ItemsSourceProperty, "Banners");
            BindableLayout.SetItemTemplate(banners, new DataTemplate(LoadBannerTemplate));
            content.Children.Add(banners);

            // Redeemed prizes
            indicatorEPView = new IndicatorView
            {
                IndicatorColor = FromResources<Color>("Gray3"),
                SelectedIndicatorColor = Color.Black
            };

            var exchangedPrizes = new CarouselView
            {
                IndicatorView = indicatorEPView,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                HeightRequest = 80,
                PeekAreaInsets = new Thickness(30),
                Loop = false,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 16 },
                ItemTemplate = new DataTemplate(LoadExchangedPrizeTemplate)
            };
            exchangedPrizes.SetBinding(ItemsView.ItemsSourceProperty, "ExchangePrizeList");

            var exchangedPrizesSection = new StackLayout
            {
                Padding = new Thickness(0, 16),
                Spacing = 13,
                Children =
                {
                    new Label { Text = "Premios Canjeados", Padding = new Thickness(24, 0), Style = FromResources<Style>("ParagraphBold3") },
                    exchangedPrizes,
                    indicatorEPView
                }
            };
            Grid.SetRow(exchangedPrizesSection, 0);

            var pendingSpan = new Span { TextColor = FromResources<Color>("ClassicCoke") };
            pendingSpan.SetBinding(Span.TextProperty, new Binding("PendingForReview", stringFormat: "({0})"));

            var pendingLabel = new Label
            {
                Style = FromResources<Style>("LabelButton"),
                FormattedText = new FormattedString
                {
                    Spans = { pendingSpan, new Span { Text = " Premios por Evaluar" } }
                }
            };

            var pendingFrame = new Frame
            {
                Style = FromResources<Style>("FrameButton"),
                Triggers = { HideWhen<Frame>(new Binding("IsSuper", source: Principal.Shared), "True") },
                Content = CreateLinkGrid(pendingLabel, "PrizesForReviewCommand")
            };
            Grid.SetRow(pendingFrame, 1);

            var exchangedLinkFrame = new Frame
            {
                Style = FromResources<Style>("FrameButton"),
                Content = CreateLinkGrid(
                    new Label { Text = "Ver todos los premios canjeados", Style = FromResources<Style>("LabelButton") },
                    "PrizesExchangedCommand")
            };
            Grid.SetRow(exchangedLinkFrame, 2);

            content.Children.Add(new Frame
            {
                BorderColor = Color.Transparent,
                Style = FromResources<Style>("FrameButton"),
                Triggers = { HideWhen<Frame>(new Binding("ExchangePrizeList.Count"), "0") },
                Content = new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    Children = { exchangedPrizesSection, pendingFrame, exchangedLinkFrame }
                }
            });

            // Target prizes
            indicatorOPView = new IndicatorView
            {
                IndicatorColor = FromResources<Color>("Gray3"),
                SelectedIndicatorColor = Color.Black
            };

            var objectivePrizes = new CarouselView
            {
                IndicatorView = indicatorOPView,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                HeightRequest = 80,
                PeekAreaInsets = new Thickness(30),
                Loop = false,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 16 },
                ItemTemplate = new DataTemplate(LoadObjectivePrizeTemplate)
            };
            objectivePrizes.SetBinding(ItemsView.ItemsSourceProperty, "ObjectivePrizesList");

            var objectivePrizesSection = new StackLayout
            {
                Padding = new Thickness(0, 16),
                Spacing = 13,
                Children =
                {
                    new Label { Text = "Premios Objetivo", Padding = new Thickness(24, 0), Style = FromResources<Style>("ParagraphBold3") },
                    objectivePrizes,
                    indicatorOPView
                }
            };
            Grid.SetRow(objectivePrizesSection, 0);

            var objectiveLinkFrame = new Frame
            {
                Style = FromResources<Style>("FrameButton"),
                Content = CreateLinkGrid(
                    new Label { Text = "Ver mis premios objetivos", Style = FromResources<Style>("LabelButton") },
                    "ObjetivePrizesCommand")
            };
            Grid.SetRow(objectiveLinkFrame, 1);

            content.Children.Add(new Frame
            {
                BorderColor = Color.Transparent,
                Style = FromResources<Style>("FrameButton"),
                Triggers = { HideWhen<Frame>(new Binding("ObjectivePrizesList.Count"), "0") },
                Content = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    Children = { objectivePrizesSection, objectiveLinkFrame }
                }
            });

            // Promotions
            indicatorPView = new IndicatorView
            {
                IndicatorColor = FromResources<Color>("Gray3"),
                SelectedIndicatorColor = Color.Black
            };

            var promotions = new CarouselView
            {
                IndicatorView = indicatorPView,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                HeightRequest = 200,
                Loop = false,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = new DataTemplate(LoadPromotionTemplate)
            };
            promotions.SetBinding(ItemsView.ItemsSourceProperty, "PromotionsList");

            var promotionsSection = new StackLayout
            {
                Padding = new Thickness(0, 16),
                Spacing = 13,
                Children =
                {
                    new Label { Text = "Promociones", Padding = new Thickness(24, 0), Style = FromResources<Style>("ParagraphBold1") },
                    promotions,
                    indicatorPView
                }
            };
            Grid.SetRow(promotionsSection, 0);

            var promotionsLinkFrame = new Frame
            {
                Style = FromResources<Style>("FrameButton"),
                Content = CreateLinkGrid(
                    new Label { Text = "Explorar todas las promociones", Style = FromResources<Style>("LabelButton") },
                    "PromotionsCommand")
            };
            Grid.SetRow(promotionsLinkFrame, 1);

            content.Children.Add(new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Triggers = { HideWhen<Grid>(new Binding("PromotionsList.Count"), "0") },
                Children = { promotionsSection, promotionsLinkFrame }
            });

            var scrollView = new ScrollView
            {
                BackgroundColor = FromResources<Color>("Gray5"),
                Content = content
            };

            baseLayout = new BaseLayout { Body = scrollView };
            Content = baseLayout;
        }

        private static object LoadPopularPrizeTemplate()
        {
            return new PopularPrizeHomeTemplate();
        }

        /// <summary>
        /// A row of two ready prizes (HomePrizeCouple); an empty second place stays hidden.
        /// </summary>
        private static object LoadReadyPrizeTemplate()
        {
            var prize1 = new HomePrizeTemplate();
            // Each item of ReadyPrizes is a pair, and each half gets its own HomePrizeTemplate
            // placed in one of two equal star columns.
            prize1.SetBinding(BindingContextProperty, "Prize1");
            var prize2 = new HomePrizeTemplate();
            prize2.SetBinding(BindingContextProperty, "Prize2");
            Grid.SetColumn(prize2, 1);
            return new Grid
            {
                Padding = new Thickness(10, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { prize1, prize2 }
            };
        }

        /// <summary>
        /// A featured category's banner image (HomeBanner); a tap opens the catalog on that
        /// category, set as FilterCategoryPage sets it.
        /// </summary>
        private static object LoadBannerTemplate()
        {
            var image = new CachedImage
            {
                Margin = new Thickness(20, 0),
                HeightRequest = 120,
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true
            };
            image.SetBinding(CachedImage.SourceProperty, "ImageURL");
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // The filter is written before the command runs so the catalog opens on this
                // category. The line throws if the image's context is not a HomeBanner or if
                // CategoryId does not parse as a long.
                PrizesViewModel.StaticFilter.CategoryId = long.Parse(((HomeBanner)image.BindingContext).CategoryId);
                // The template is static and holds no page reference, so it reaches the command
                // through the shared view model.
                BenefitsViewModel.Shared.PrizesCatalogCommand.Execute(null);
            };
            image.GestureRecognizers.Add(tap);
            return image;
        }

        private static object LoadExchangedPrizeTemplate()
        {
            return new ExchangePrizeTemplate();
        }

        private static object LoadObjectivePrizeTemplate()
        {
            return new ObjectivePrizeTemplate();
        }

        /// <summary>
        /// A promotion's image with its name and summary (WSClient Promotion).
        /// </summary>
        private static object LoadPromotionTemplate()
        {
            var image = new CachedImage
            {
                HeightRequest = 120,
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true
            };
            image.SetBinding(CachedImage.SourceProperty, "UrlImage");
            var title = new Label { Style = FromResources<Style>("ParagraphBold3"), MaxLines = 1 };
            title.SetBinding(Label.TextProperty, "Description");
            var summary = new Label { Style = FromResources<Style>("Paragraph5"), MaxLines = 2 };
            summary.SetBinding(Label.TextProperty, "SummaryText");
            return new StackLayout
            {
                Padding = new Thickness(24, 0),
                Spacing = 5,
                Children = { image, title, summary }
            };
        }

        private static Grid CreateLinkGrid(Label label, string commandPath)
        {
            // The transparent button shares the grid cell with the label row and is added after
            // it, so it sits on top and catches a tap anywhere on the row.
            var linkButton = new Button { BackgroundColor = Color.Transparent };
            linkButton.SetBinding(Button.CommandProperty, commandPath);

            return new Grid
            {
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(25, 0),
                        Children = { label, new Image { Source = "ico_chevron_right.png" } }
                    },
                    linkButton
                }
            };
        }

        private static DataTrigger HideWhen<T>(BindingBase binding, object value)
        {
            // The setter applies only while the bound value matches the given value; when the
            // value stops matching, the trigger restores the element's visibility.
            return new DataTrigger(typeof(T))
            {
                Binding = binding,
                Value = value,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            };
        }

        private static T FromResources<T>(string key)
        {
            // Throws if the key is missing or the resource is not of type T. TryGetValue, unlike the
            // indexer, also looks into the dictionaries merged from a Source (Fonts, Colors, Styles).
            return Application.Current.Resources.TryGetValue(key, out var value) ? (T)value : throw new System.Collections.Generic.KeyNotFoundException(key);
        }
    }
}
