/*
 * Shows one tracking-points action as a popup with its image, its description, a block of three
 * centred labels and a "Cancelar" button that closes the popup. The constructor stores the action
 * data and then calls SetupUI, which builds the whole layout in code and appends it to the
 * XAML-declared GridTransport.
 */
using FormsControls.Base;
using ElsaZa.Controls;
using ElsaZa.Models;
using ElsaZa.Models.Profile;
using ElsaZa.Services;
using ElsaZa.Services.Navigator;
using ElsaZa.Utils;
using ElsaZa.Utils.Cache;
using ElsaZa.Utils.Extensions;
using System;
using WSModels.Request;
using WSModels.Responses;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Tracking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPointsPage : ContentPage, IAnimationPage
    {
        #region Attributes
        /// <summary>
        /// Set once in the constructor and read only by SetupUI for the image source and the
        /// description text.
        /// </summary>
        private AccionesSeguimientoPoints _data;
        #endregion
        #region Constructors
        /// <summary>
        /// A null pData makes SetupUI throw when it reads _data.Image.
        /// </summary>
        public MyPointsPage(AccionesSeguimientoPoints pData)
        {
            // Must come first, since SetupUI uses GridTransport and Resources, which exist only
            // once the XAML is loaded.
            InitializeComponent();

            _data = pData;

            // Runs after _data is assigned because SetupUI reads it directly.
            SetupUI();
        }
        #endregion
        #region Methods
        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // The popup is closed with animation, and the call is not awaited, so the handler
            // returns before the popup has closed.
            Navigation.PopPopupAsync(true);
        }

        private void SetupUI()
        {
            var cancelButton = new FilledButton()
            {
                 Text="Cancelar",
                 Type=ButtonType.Default,
                 HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            // The handler is attached before the button goes into the layout below.
            cancelButton.Clicked += CancelButton_Clicked;

            // The stack is added as a new child each time SetupUI runs, so calling it again would
            // add a second copy.
            GridTransport.Children.Add(new StackLayout()
            {
                Padding = new Thickness(10, 0),
                Children =
                {
                    new Image()
                    {
                        Source = _data.Image,
                        HorizontalOptions = LayoutOptions.Center,
                    },
                    new Label()
                    {
                        Text = _data.Description,
                        Style = (Xamarin.Forms.Style)Resources["Paragraph2"],
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                    },
                    new StackLayout()
                    {
                        Spacing=10,
                        Children =
                        {
                            new Label()
                            {
                                // The Heading and Paragraph2 styles come from this page's
                                // Resources dictionary, and the cast assumes each key holds a
                                // Style.
                                Style = (Xamarin.Forms.Style)Resources["Heading"],
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,
                            },
                            new Label()
                            {
                                FontAttributes=FontAttributes.None,
                                FontSize=14,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,
                            },
                            new Label()
                            {
                                FontAttributes=FontAttributes.None,
                                FontSize=14,
                                TextColor=GalteTec.Color_font7,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,
                            },
                        },
                    },
                    cancelButton,
                }
            });
        }
        #endregion
    }
}
