/*
 * Edits the prize list filter kept in PrizesViewModel.StaticFilter, which is static and shared.
 * The constructor loads the catalog and order options, then copies the current filter into the
 * entries. Apply validates the point range and writes the entries back, and Clean resets both the
 * entries and the shared filter. Both set ApplyFilter to true, and Clean also sets CleanFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElsaZa.Extensions;
using ElsaZa.Models.Entry;

namespace ElsaZa.ViewModels.PrizeCatalog
{
    public class FilterViewModel : BaseViewModel
    {
        public PickerEntry Catalog { get; set; }
        public PickerEntry Order { get; set; }
        public NumberEntry MinPrice { get; set; }
        public NumberEntry MaxPrice { get; set; }
        private bool? _outstadingPrize;
        private bool? _topTen;
        public bool? OutstadingPrize { get => _outstadingPrize;
            set {
                _outstadingPrize = value;
                OnPropertyChanged();
            } }

        public bool? TopTen
        {
            get => _topTen;
            set
            {
                _topTen = value;
                OnPropertyChanged();
            }
        }
        public bool ApplyFilter { get; set; }
        public bool CleanFilter { get; set; }
        public RangeObservableCollection<Models.PrizeCatalog.Catalog> Catalogs { get; set; } = new RangeObservableCollection<Models.PrizeCatalog.Catalog>();
        public RangeObservableCollection<OrderOption> OrderList { get; set; } = new RangeObservableCollection<OrderOption>();

        /// <summary>
        /// Maps each OrderOption.Id to the order key stored in the filter. The constructor reads it
        /// in reverse to preselect an option, and Apply reads it forward.
        /// </summary>
        private Dictionary<Int64, String> OrderName = new Dictionary<Int64, String>
        {
            {1, "asc" },
            {2, "desc" },
            {3, "p_asc" },
            {4, "p_desc" },
        };


        public FilterViewModel()
        {
            Catalog = new PickerEntry { Label = "Catálogo", Required = false };
            Order = new PickerEntry { Label = "Ordener alfábeticamente", Required = false };
            MinPrice = new NumberEntry { Label = "Mínimo", Required = false };
            MaxPrice = new NumberEntry { Label = "Máximo", Required = false };
            OrderList.Add(new OrderOption { Id = 1, Name = "Ascendente (A-Z)" });
            OrderList.Add(new OrderOption { Id = 2, Name = "Descendente (Z-A)" });
            OrderList.Add(new OrderOption { Id = 3, Name = "Ascendente (Puntos)" });
            OrderList.Add(new OrderOption { Id = 4, Name = "Descendente (Puntos)" });

            Catalogs.AddRange(Models.PrizeCatalog.PrizesHolder.Instance.CatalogList);

            // Reverse lookup example: "p_asc" gives key 3, which selects "Ascendente (Puntos)". A
            // key not in the map yields the default pair with Key 0, which matches no option, so
            // nothing is preselected.
            if (PrizesViewModel.StaticFilter.Order != null)
            {
                Order.Value = OrderList.Where(it =>
                        it.Id == OrderName.FirstOrDefault(x => x.Value == PrizesViewModel.StaticFilter.Order).Key)
                    .FirstOrDefault();
                    
            }

            if (PrizesViewModel.StaticFilter.MinPoints.HasValue) {
                MinPrice.Value = PrizesViewModel.StaticFilter.MinPoints.Value.ToString();
            }

            if (PrizesViewModel.StaticFilter.MaxPoints.HasValue)
            {
                MaxPrice.Value = PrizesViewModel.StaticFilter.MaxPoints.Value.ToString();
            }

            this.OutstadingPrize = PrizesViewModel.StaticFilter.Outstading;
            this.TopTen = PrizesViewModel.StaticFilter.TopTen;
        }

        public void Apply()
        {
            if (!Validate())
            {
                return;
            }

            // With no option picked, the previous Order in StaticFilter is kept rather than
            // cleared.
            if (Order.Value != null)
            {
                PrizesViewModel.StaticFilter.Order = OrderName[Order.Value.GetSelectedId()];
            }
            // A cleared entry clears its bound. int.Parse assumes Validate has already accepted
            // the text as a number and will throw otherwise.
            PrizesViewModel.StaticFilter.MinPoints = string.IsNullOrWhiteSpace(MinPrice.Value) ? (int?)null : int.Parse(MinPrice.Value);
            PrizesViewModel.StaticFilter.MaxPoints = string.IsNullOrWhiteSpace(MaxPrice.Value) ? (int?)null : int.Parse(MaxPrice.Value);
            PrizesViewModel.StaticFilter.Outstading = this.OutstadingPrize;
            PrizesViewModel.StaticFilter.TopTen = this.TopTen;
            ApplyFilter = true;
        }

        /// <summary>
        /// The &amp;= runs both entry validations, so each entry can report its own error before
        /// the range test.
        /// </summary>
        private bool Validate()
        {
            var valid = this.MinPrice.Validate();
            valid &= this.MaxPrice.Validate();

            if (!valid)
            {
                return valid;
            }
            if (!string.IsNullOrWhiteSpace(MinPrice.Value) && !string.IsNullOrWhiteSpace(MaxPrice.Value))
            {
                // Equal bounds are rejected. For example, a minimum of 500 with a maximum of 500
                // shows the warning.
                if (int.Parse(MinPrice.Value) >= int.Parse(MaxPrice.Value))
                {
                    this.ShowToastModal("Filtro", "El valor mínimo debe ser menor al valor máximo ", Views.Templates.Modal.ToastModal.Type.WARNING);
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// Besides the fields this view edits, Clean also resets CategoryId and ShowProminent in
        /// the shared filter.
        /// </summary>
        public void Clean()
        {
            Catalog.Value = null;
            Order.Value = null;
            MinPrice.Value = null;
            MaxPrice.Value = null;
            // The checkboxes show false here, while StaticFilter.Outstading and TopTen are set to
            // null.
            this.OutstadingPrize = false;
            this.TopTen = false;

            PrizesViewModel.StaticFilter.CategoryId = null;
            PrizesViewModel.StaticFilter.Order = null;
            PrizesViewModel.StaticFilter.ShowProminent = null;
            PrizesViewModel.StaticFilter.MinPoints = null;
            PrizesViewModel.StaticFilter.MaxPoints = null;
            PrizesViewModel.StaticFilter.Outstading = null;
            PrizesViewModel.StaticFilter.TopTen = null;
            
            ApplyFilter = true;
            CleanFilter = true;
        }

        /// <summary>
        /// Picker item whose Id is used by Apply as the key into OrderName. The four options added
        /// in the constructor match the map's four keys, 1 to 4.
        /// </summary>
        public class OrderOption : IPickerObjectSelected
        {
            public int Id { get; set; }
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
