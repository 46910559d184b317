/*
 * Titles the terms page, loads the terms, then initializes the page once they arrive.
 */
using ElsaZa.Models;
using System;
namespace ElsaZa.Views.MyAccount
{
    public class TermsPage : InfoPage
    {
        public TermsPage()
        {
            BaseTitle = "Términos y Condiciones";

            GetInfo();
        }

        async void GetInfo()
        {
            await ViewModel.GetTerms();
            // Runs only after loading finishes; the constructor returns without waiting for it.
            Init();
        }
    }
}
