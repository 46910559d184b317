/*
 * Declares a view model that adds no members to BaseViewModel.
 */
using WSClient.Model;

namespace ElsaZa.ViewModels.Tracking
{
    public class PhotoViewerViewModel : BaseViewModel
    {
    }
}
