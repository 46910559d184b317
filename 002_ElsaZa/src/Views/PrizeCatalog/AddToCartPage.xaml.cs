/*
 * Shows a modal page for editing the quantity of one cart entry, with the page bound to itself.
 * Confirming either writes the new quantity back to the entry or removes its prize from the shared
 * cart. Each action then posts a message, notifies the optional UpdatePriceInterface listener and
 * pops the modal. IsBusy makes every handler ignore taps after the first.
 */
using System;
using System.Collections.Generic;
using ElsaZa.Models;
using ElsaZa.Models.PrizeCatalog;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.PrizeCatalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddToCartPage : ContentPage
    {
        /// <summary>
        /// Optional listener; when it is null, the cart refresh is skipped.
        /// </summary>
        public UpdatePrizeCartProtocol UpdatePriceInterface;

        public PrizeCart Prize { get; set; }
        private int _quantity;
        public int Quantity {
            get => _quantity;
            set => _quantity = value;
        }

        public AddToCartPage(PrizeCart prize)
        {
            InitializeComponent();
            Prize = prize;
            // The quantity is copied, so edits stay on the page until confirmed and Prize.Quantity
            // changes only in RoundedButton_Clicked.
            Quantity = prize.Quantity;
            BindingContext = this;
            On<Xamarin.Forms.PlatformConfiguration.iOS>()
                .SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }

        private void Close_Tapped(object sender, EventArgs e)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private void RoundedButton_Clicked(object sender, EventArgs e)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            // A quantity of 0 removes the prize instead of storing a zero-quantity entry.
            if (Quantity == 0)
                Cart.Current.Remove(Prize.Prize);
            else
                Prize.Quantity = Quantity;
            MessageStack.Shared.Put("Producto Actualizado");
            UpdatePriceInterface?.UpdateCart();
            Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private void RemovePrize(object sender, EventArgs e)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            Cart.Current.Remove(Prize.Prize);
            MessageStack.Shared.Put("Producto Eliminado");
            Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
            // Here the listener is notified after the pop is started, whereas the confirm handler
            // notifies it before the pop.
            UpdatePriceInterface?.UpdateCart();
        }
    }
}
