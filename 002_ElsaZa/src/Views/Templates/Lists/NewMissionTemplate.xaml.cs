/*
 * List item view that opens a detail page for its mission when tapped, pushing it onto the shared
 * missions navigation stack.
 */
using APIClient.Models;
using ElsaZa.Common;
using ElsaZa.Views.Missions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates.Lists
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewMissionTemplate : ContentView
    {
        public NewMissionTemplate()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tap parameter is cast straight to Mission, so any other parameter type throws
            // here.
            Mission mission = (Mission) ((TappedEventArgs)e).Parameter;

            var missionDP = new MissionDetailPage();
            // The mission is assigned before the push, so the page has its data when shown.
            missionDP.ViewModel.Mission = mission;
            await NavigationHolder.Shared.MisionsNavigation.PushAsync(missionDP);
        }
    }
}
