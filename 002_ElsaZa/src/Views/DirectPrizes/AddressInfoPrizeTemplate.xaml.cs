/*
 * A Xamarin.Forms content view that builds itself from its paired XAML markup.
 */
namespace ElsaZa.Views.DirectPrizes {
    
    
    public partial class AddressInfoPrizeTemplate : Xamarin.Forms.ContentView {
        public AddressInfoPrizeTemplate ()
        {
            this.InitializeComponent ();
        }
    }
}
