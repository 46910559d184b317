/*
 * Backs the prize catalog list. It filters PrizesHolder's full prize list into FilteredPrizes and
 * shows it through Prizes in pages of 20, adding the next page when the list reaches its
 * threshold. Filter settings live in the static StaticFilter, so every instance shares them and
 * they outlast the page; the filter and category pages call back through ApplyFilterFromFilterView
 * and ApplyCategory. PrizesHolder's StatusChanged event drives updates, and IsBusy also means the
 * first load after construction or Refresh has not arrived. The first event after either one
 * applies the filter and resets paging, while later events only recompute FilteredPrizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ElsaZa.Common;
using ElsaZa.Extensions;
using ElsaZa.Models.Profile;
using ElsaZa.Views.PrizeCatalog;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using ElsaZa.Models.PrizeCatalog;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.PrizeCatalog
{
    public class PrizesViewModel : BaseViewModel, ApplyFilterProtocol, ApplyCategoryProtocol
    {
        private bool isRefreshing;
        private string _categoryLabel = "Categoría";
        private string _catalogLabel = "";
        private string _searchText = "";
        private int _itemTresholdTrans;
        private int _itemTreshold;
        private int _numPrizes;
        private Constraint _headerPositionY = Constraint.Constant(0);

        /// <summary>
        /// Static, so the chosen filter stays in place across instances of this view model.
        /// </summary>
        public static Filter StaticFilter { get; set; } = new Filter();

        public class Filter
        {
            public long? CategoryId { get; set; }

            public string Order { get; set; }

            public bool? ShowProminent { get; set; }

            public int? MinPoints { get; set; }

            public int? MaxPoints { get; set; }

            public bool? Outstading { get; set; }

            public bool? TopTen { get; set; }

            /// <summary>
            /// Resets category, order, visibility and the point range, while Outstading and TopTen
            /// keep their values.
            /// </summary>
            public void Clear()
            {
                CategoryId = null;
                Order = null;
                ShowProminent = null;
                MinPoints = null;
                MaxPoints = null;
            }
        }

        public short TableNumColumns { get; set; }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        public int ItemTresholdTrans
        {
            get => _itemTresholdTrans;
            set
            {
                _itemTresholdTrans = value;
                OnPropertyChanged("ItemTresholdTrans");
            }
        }

        public string CategoryLabel
        {
            get => _categoryLabel;
            set
            {
                _categoryLabel = value;
                OnPropertyChanged("CategoryLabel");
            }
        }

        public string CatalogLabel
        {
            get => _catalogLabel;
            set
            {
                _catalogLabel = value;
                OnPropertyChanged("CatalogLabel");
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        public int ItemTreshold
        {
            get => _itemTreshold;
            set
            {
                _itemTreshold = value;
                OnPropertyChanged(nameof(ItemTreshold));
            }
        }

        public int NumPrizes
        {
            get => _numPrizes;
            set
            {
                _numPrizes = value;
                OnPropertyChanged(nameof(NumPrizes));
            }
        }

        public Constraint HeaderPositionY
        {
            get => _headerPositionY;
            set
            {
                _headerPositionY = value;
                OnPropertyChanged(nameof(HeaderPositionY));
            }
        }

        public ICommand ItemTresholdCommand { get; }

        public ICommand ShowDetailCommand { get; }

        public ICommand ShowFilterCommand { get; }

        public ICommand ShowCategoryFilterCommand { get; }

        public ICommand ReloadCommand { get; }

        public RangeObservableCollection<PrizeExchangedPrize> Prizes { get; } =
            new RangeObservableCollection<PrizeExchangedPrize>();

        public List<PrizeExchangedPrize> FilteredPrizes { get; set; } = new List<PrizeExchangedPrize>();

        public RangeObservableCollection<PrizeExchangedPrize> PopularPrizeList { get; } =
            new RangeObservableCollection<PrizeExchangedPrize>();

        /// <summary>
        /// Counts the prizes already shown rather than pages: it starts at 20 and grows by 20 with
        /// each page loaded.
        /// </summary>
        private int CurrentPage { get; set; } = 20;

        public PrizesViewModel()
        {
            ItemTresholdCommand = new Command(ItemsTreshold);
            ReloadCommand = new Command(Refresh);

            PopularPrizeList.AddRange(PrizesHolder.Instance.PopularPrizesList);

            if (Common.Utilities.IsSmallDevice())
            {
                TableNumColumns = 2;
            }
            else
            {
                TableNumColumns = 4;
            }
            
            // While the holder is still loading, earlier handlers are removed and IsBusy is held
            // until the first status change fills the list; meanwhile the detail and filter
            // commands do nothing.
            if (PrizesHolder.Instance.IsSearching)
            {
                PrizesHolder.Instance.RemoveAllEvents();
                IsBusy = true;
                PrizesHolder.Instance.StatusChanged += (e, s) =>
                {
                    if (IsBusy)
                    {
                        ApplyFilter();
                        IsBusy = false;
                        return;
                    }

                    UpdateFilter();
                };
            }
            else
            {
                // The data is already present, so the list is filled now, and later status changes
                // only recompute FilteredPrizes without resetting the shown page.
                ApplyFilter();
                PrizesHolder.Instance.StatusChanged += (e, s) => { UpdateFilter(); };
            }

            ShowDetailCommand = new Command<PrizeExchangedPrize>(async p =>
            {
                if (IsBusy)
                    return;

                IsBusy = true;
                await Task.Delay(100);
                var page = new PrizeDetailPage();
                page.ViewModel.Prize = p;
                await NavigationHolder.Shared.BenefitsNavigation.PushAsync(page);
                IsBusy = false;
            });

            ShowFilterCommand = new Command(async () =>
            {
                if (IsBusy) return;
                IsBusy = true;
                await Application.Current.MainPage.Navigation.PushModalAsync(new FilterPage
                {
                    Interface = this
                });
                IsBusy = false;
            });

            ShowCategoryFilterCommand = new Command(async () =>
            {
                if (IsBusy) return;
                IsBusy = true;
                await Application.Current.MainPage.Navigation.PushModalAsync(new FilterCategoryPage
                {
                    Interface = this
                });
                IsBusy = false;
            });
        }

        private void ItemsTreshold()
        {
            // For 45 filtered prizes with 20 shown, 25 remain, so 20 are added and the counter
            // reaches 40. Then 5 remain, so 5 are added and it reaches 60. The next call finds 45
            // - 60 below zero and sets ItemTresholdTrans to -1 to stop further loading.
            if (FilteredPrizes.Count - CurrentPage < 0)
            {
                ItemTresholdTrans = -1;
                return;
            }

            if (IsBusy)
                return;

            IsBusy = true;
            // Takes 20 items when at least 20 remain and the remainder otherwise; when none remain
            // it adds nothing but still advances the counter.
            Prizes.AddRange(FilteredPrizes.GetRange(CurrentPage,
                (FilteredPrizes.Count - CurrentPage) / 20 > 0 ? 20 : (FilteredPrizes.Count - CurrentPage) % 20));
            CurrentPage += 20;
            IsBusy = false;
        }

        /// <summary>
        /// Clears the local and holder lists and asks the profile to reload prizes. IsBusy stays
        /// set until the first status change, which refills the list and stops the refresh
        /// indicator.
        /// </summary>
        public void Refresh()
        {
            if (IsBusy) return;

            IsBusy = true;
            CurrentPage = 20;
            FilteredPrizes.Clear();
            PrizesHolder.Instance.Clear();
            // Removing every handler before subscribing keeps earlier subscriptions from also
            // reacting to this reload.
            PrizesHolder.Instance.RemoveAllEvents();
            CustomerProfile.Instance.GetBenefitsPrizes(false);

            PrizesHolder.Instance.StatusChanged += (e, s) =>
            {
                if (IsBusy)
                {
                    ApplyFilter();
                    IsRefreshing = false;
                    IsBusy = false;
                    return;
                }

                UpdateFilter();
            };
        }


        public void ApplyFilter()
        {
            CurrentPage = 20;
            // Resets paging so the new result starts at its first 20 prizes, and re-enables
            // loading after an earlier -1.
            ItemTresholdTrans = 1;
            UpdateFilter();
            // If the holder's category list has no entry with the chosen id, the label becomes
            // null.
            if (StaticFilter.CategoryId != null)
                CategoryLabel = PrizesHolder.Instance.CategoryList.Find(it => it.Id == StaticFilter.CategoryId)
                    ?.Description;

            // Prizes is bound to the view, so it is cleared and refilled with the first page on
            // the main thread, while the filtering above runs on the calling thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Prizes.Clear();
                Prizes.AddRange(FilteredPrizes.Take(CurrentPage));
            });
        }

        private void UpdateFilter()
        {
            ItemTreshold = 1;
            var aux = PrizesHolder.Instance.PrizesComplete;

            // Every space-separated word must appear in the name, ignoring case and in any order,
            // so card gift matches Gift Card 500. An empty text or extra spaces produce empty
            // words that match every name.
            if (SearchText != null)
            {
                aux = aux.FindAll(it =>
                {
                    var contains = true;
                    var arrayWord = SearchText.Split(' ');
                    foreach (var item in arrayWord)
                    {
                        contains &= it.Name.ToLower().Contains(item.ToLower());
                    }

                    return contains;
                });
            }

            // ToList creates a new list, so the sorts below never reorder the holder's
            // PrizesComplete, even when no search was applied; the point bounds are inclusive.
            aux = aux.Where(it =>
                (StaticFilter.CategoryId == null || it.CategoryId == StaticFilter.CategoryId) &&
                (StaticFilter.MinPoints == null || it.Points >= StaticFilter.MinPoints.Value) &&
                (StaticFilter.MaxPoints == null || it.Points <= StaticFilter.MaxPoints.Value)).ToList();

            // Any order value other than these four leaves the list in its filtered order.
            if (StaticFilter.Order != null)
            {
                if (StaticFilter.Order == "asc")
                    aux.Sort((a, b) => a.Name.CompareTo(b.Name));
                else if (StaticFilter.Order == "desc")
                    aux.Sort((a, b) => b.Name.CompareTo(a.Name));

                else if (StaticFilter.Order == "p_asc")
                    aux.Sort((a, b) => a.Points.CompareTo(b.Points));
                else if (StaticFilter.Order == "p_desc")
                    aux.Sort((a, b) => b.Points.CompareTo(a.Points));
            }

            // Only outstanding prizes when the box is ticked. Filtering after sorting keeps the
            // sort order.
            if (StaticFilter.Outstading == true)
            {
                aux = aux.Where(it => it.Outstanding).ToList();
            }


            // FilteredPrizes is refilled in place rather than replaced, so paging keeps working on
            // the same list object.
            FilteredPrizes.Clear();
            FilteredPrizes.AddRange(aux);
            NumPrizes = FilteredPrizes.Count;
           
        }

        public void ApplyFilterFromFilterView(bool clean = false)
        {
            // A null search text skips word matching entirely, so a clean request shows every
            // prize that passes the other filters.
            if (clean) SearchText = null;
            ApplyFilter();
        }

        public void ApplyCategory()
        {
            ApplyFilter();
        }
    }
}
