// Page to display the awards warranty information
namespace ElsaZa.Views.MyAccount
{
    public class WarrantyPage : InfoPage
    {
        public WarrantyPage()
        {
            // Set before GetInfo so the title exists regardless of when loading finishes.
            BaseTitle = "Garantía de Premios";

            // Get the warranty information
            GetInfo();
        }

        /// <summary>
        ///     Get the warranty information and initialize the page.
        /// </summary>
        private async void GetInfo()
        {
            // Init runs only after GetWarranty completes, so the layout is built once the warranty
            // text is available.
            await ViewModel.GetWarranty();
            Init();
        }
    }
}
