using System.Windows.Input;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Goals
{
    /// <summary>
    /// What the Goals list pages (portfolio, transactions) bind alike: the header that slides
    /// with the scroll, pull-to-refresh, and the threshold at which the list asks for more rows
    /// (-1: no more).
    /// </summary>
    public abstract class GoalsListViewModel : BaseViewModel
    {
        private Constraint _headerPositionY = Constraint.Constant(0);
        public Constraint HeaderPositionY
        {
            get => _headerPositionY;
            set => SetProperty(ref _headerPositionY, value);
        }

        private int _itemTreshold = 1;
        public int ItemTreshold
        {
            get => _itemTreshold;
            set => SetProperty(ref _itemTreshold, value);
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public ICommand ReloadCommand { get; protected set; }
        public ICommand ItemTresholdReachedCommand { get; protected set; }
    }
}
