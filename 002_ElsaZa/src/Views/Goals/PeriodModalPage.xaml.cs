/*
 * A modal page where the user picks a year and month; it checks the choice against the known goal
 * periods and passes the matching period to the caller's handler before closing. Both tap handlers
 * set IsBusy, so repeated taps are ignored once closing has started.
 */
using System;
using System.Linq;
using ElsaZa.Models;
using ElsaZa.ViewModels.Goals;
using ElsaZa.Views.Templates.Modal;
using WSClient.Model;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace ElsaZa.Views.Goals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PeriodModalPage : ContentPage
    {
        public PeriodPickerProtocol Interface;
        public PeriodModalViewModel ViewModel { get; }
        public PeriodModalPage(int year, int month)
        {
            InitializeComponent();
            ViewModel = new PeriodModalViewModel(year, month);
            ViewModel.BaseContainer = main;
            BindingContext = ViewModel;
            // On iOS the modal is shown over full screen, so the presenting page stays visible
            // beneath it.
            On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }

        private void Close_Tapped(object sender, EventArgs e)
        {
            if (ViewModel.IsBusy) { return; }
            ViewModel.IsBusy = true;
            Application.Current.MainPage.Navigation.PopModalAsync();
        }
        private async void LinkButton_Clicked(object sender, EventArgs e)
        {
            if (ViewModel.IsBusy) { return; }
            // The non-short-circuit | runs both validations even when the first fails.
            if (!ViewModel.Years.Validate() | !ViewModel.Months.Validate()) { return; }
            ViewModel.IsBusy = true;
            // The period key is the year followed by the two-digit month, so month 7 appends "07".
            var foreignId = $"{ViewModel.Years.Value.GetSelectedId()}{ViewModel.Months.Value.GetSelectedId().ToString().PadLeft(2, '0')}";
            var availablePeriod = (await GoalsHolder.Shared.Periods()).Any(it => it.ForeignId == foreignId);
            // With no matching period, IsBusy is cleared so the user can choose again.
            if (!availablePeriod)
            {
                ViewModel.ShowToastModal("Metas", "Información no disponible", ToastModal.Type.WARNING);
                ViewModel.IsBusy = false;
                return;
            }
            // If Interface is unset, nothing is applied but the modal still closes; Periods() is
            // awaited again to look up the matching PeriodId.
            var result = Interface?.ApplyPeriod(ViewModel.Years.Value.GetSelectedId().ToString(), ViewModel.Months.Value.GetSelectedId().ToString().PadLeft(2, '0'), (await GoalsHolder.Shared.Periods()).Find(it => it.ForeignId == foreignId).PeriodId.ToString());
            if (result != null) { await result; }
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
