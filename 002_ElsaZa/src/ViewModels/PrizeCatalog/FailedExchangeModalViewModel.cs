/*
 * Holds no state or behaviour beyond its BaseViewModel.
 */
namespace ElsaZa.ViewModels.PrizeCatalog
{
    public class FailedExchangeModalViewModel : BaseViewModel
    {
        public FailedExchangeModalViewModel()
        {
        }
    }
}
