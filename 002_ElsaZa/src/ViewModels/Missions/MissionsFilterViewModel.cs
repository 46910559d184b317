/*
 * Holds the order and type pickers shared by the mission filter pages. It is built against one
 * list view model, whose Order and TypeId seed the pickers. Apply, which subclasses extend with
 * their own flags, copies the choices back; ApplyCommand then reloads the list through GetMissions
 * and pops the modal. CleanCommand calls the list's CleanFilter, reloads and closes without
 * reading the pickers. Cancel only closes. Closing uses PopModalAsync, so the page must have been
 * pushed modally.
 */
using System.Linq;
using System.Threading.Tasks;
using ElsaZa.Extensions;
using ElsaZa.Models.Entry;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// What the filter pages of the three mission lists share: order and mission type pickers that
    /// start at the list's current choices. Apply writes them to the list and reloads it, Clean
    /// clears the list's filter; both then close the page, as Cancel does.
    /// </summary>
    public abstract class MissionsFilterViewModel : BaseViewModel
    {
        /// <summary>
        /// The list that the page reads its starting values from and writes back to; subclasses
        /// reach their own flags through it.
        /// </summary>
        protected MissionsListViewModel List { get; }

        public PickerEntry Order { get; }
        public PickerEntry Filter { get; }
        public RangeObservableCollection<FilterOption> OrderList { get; } = new RangeObservableCollection<FilterOption>();
        public RangeObservableCollection<FilterOption> FilterList { get; } = new RangeObservableCollection<FilterOption>();

        public Command CancelCommand { get; }
        public Command ApplyCommand { get; }
        public Command CleanCommand { get; }

        protected MissionsFilterViewModel(MissionsListViewModel list)
        {
            List = list;
            // Both pickers are optional, so an empty one is accepted and Apply writes null for it.
            Order = new PickerEntry { Label = "Ordenar", Required = false };
            Filter = new PickerEntry { Label = "Tipo de misión", Required = false };

            OrderList.Add(new FilterOption { Id = MissionsListViewModel.OrderNameAsc, Name = "Ascendente (A-Z)" });
            OrderList.Add(new FilterOption { Id = MissionsListViewModel.OrderNameDesc, Name = "Descendente (Z-A)" });
            OrderList.Add(new FilterOption { Id = MissionsListViewModel.OrderPointsAsc, Name = "Ascendente (Puntos)" });
            OrderList.Add(new FilterOption { Id = MissionsListViewModel.OrderPointsDesc, Name = "Descendente (Puntos)" });

            FilterList.Add(new FilterOption { Id = Configuration.Configuration.MissionTypePhoto, Name = "Foto" });
            FilterList.Add(new FilterOption { Id = Configuration.Configuration.MissionTypeVideo, Name = "Video" });
            FilterList.Add(new FilterOption { Id = Configuration.Configuration.MissionTypeAudio, Name = "Audio" });
            FilterList.Add(new FilterOption { Id = Configuration.Configuration.MissionTypeFile, Name = "Archivo" });
            FilterList.Add(new FilterOption { Id = Configuration.Configuration.MissionTypeTrivia, Name = "Trivia" });

            // FirstOrDefault leaves the picker empty when the list's current value, such as null,
            // matches no option's Id.
            Order.Value = OrderList.FirstOrDefault(it => it.Id == list.Order);
            Filter.Value = FilterList.FirstOrDefault(it => it.Id == list.TypeId);

            CancelCommand = new Command(async () => await Close());
            ApplyCommand = new Command(async () =>
            {
                // The order matters: the values are written first, so GetMissions filters with
                // them, and only then is the page closed.
                Apply();
                List.GetMissions();
                await Close();
            });
            CleanCommand = new Command(async () =>
            {
                // Resets the list itself rather than the pickers, since the page closes straight
                // after.
                List.CleanFilter();
                List.GetMissions();
                await Close();
            });
        }

        /// <summary>
        /// Writes the page's choices to the list's filter.
        /// </summary>
        protected virtual void Apply()
        {
            // The null-conditional writes null when nothing is picked, rather than throwing.
            List.Order = Order.Value?.GetSelectedId();
            List.TypeId = Filter.Value?.GetSelectedId();
        }

        private Task Close()
        {
            return Application.Current.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// One picker row. Its Id is the value written to the list: an order constant for
        /// OrderList, or a mission type id for FilterList.
        /// </summary>
        public class FilterOption : IPickerObjectSelected
        {
            public long Id { get; set; }
            public string Name { get; set; }

            public string GetDescription()
            {
                return Name;
            }

            public long GetSelectedId()
            {
                return Id;
            }
        }
    }
}
