/*
 * Modal page that asks which products to show and reports the chosen option id through Interface
 * before closing itself. The picker holds two options with ids 1 and 2, one button sends the
 * validated selection, and another sends 0.
 */
using ElsaZa.Models.Entry;
using ElsaZa.Views.Templates.Entry;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace ElsaZa.Views.Goals
{
    public partial class PortafolioFilterPage : ContentPage
    {

        /// <summary>
        /// May stay null; calls through it are null-conditional, so the page then just closes
        /// without reporting.
        /// </summary>
        public PortafolioFilterProtocol Interface;

        public PickerEntry Filter { get; set; }

        public PortafolioFilterPage()
        {
            InitializeComponent();
            Filter = new PickerEntry
            { Label = "¿Qué productos mostrar?" };
            Filter.Options.Add(new UnforgivableFilterOption
            {
                Id = 1,
                Description = "Completados"
            });

            Filter.Options.Add(new UnforgivableFilterOption
            {
                Id = 2,
                Description = "Faltantes"
            });
            // Binding to the page itself lets the XAML reach Filter directly.
            BindingContext = this;
            On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);



        }

        private void Close_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private void LinkButton_Clicked(object sender, EventArgs e)
        {
            // On failed validation the modal stays open and nothing is reported.
            if (!Filter.Validate()) return;

            Interface?.ApplyFilter(Filter.Value.GetSelectedId());
            Navigation.PopModalAsync();
        }

        private void LinkButton_Clicked_1(object sender, EventArgs e)
        {
            // Sends 0, an id neither option uses.
            Interface?.ApplyFilter(0);
            Navigation.PopModalAsync();

        }
    }
}
