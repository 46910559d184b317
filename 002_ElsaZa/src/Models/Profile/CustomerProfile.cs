using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using bravovan.Model;
using ElsaZa.Models.PrizeCatalog;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace ElsaZa.Models.Profile
{
    /// <summary>
    /// The signed-in customer as the customer area's GetCustomer (or the log-in) gives it. The
    /// views bind Instance, so it is filled in place and tells them when it changes.
    /// </summary>
    public class CustomerProfile : INotifyPropertyChanged, ICloneable
    {
        public static CustomerProfile Instance { get; internal set; } = new CustomerProfile();

        public event PropertyChangedEventHandler PropertyChanged;

        public long Id { get; set; }
        public string Card { get; set; }
        public string Username { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
        public string Address { get; set; }
        public string Zip { get; set; }
        public long GeoLevel1 { get; set; }
        public long GeoLevel2 { get; set; }
        public long GeoLevel3 { get; set; }
        public long ZoneId { get; set; }
        public List<PersonalInfoDynamicField> DynamicFields { get; set; } = new List<PersonalInfoDynamicField>();
        private MonthlyBillingData _billingDataMonthly;
        public MonthlyBillingData BillingDataMonthly
        {
            get => _billingDataMonthly;
            set
            {
                _billingDataMonthly = value;
                OnPropertyChanged(nameof(BillingDataMonthly));
            }
        }

        private int _points;
        public int Points
        {
            get => _points;
            set
            {
                _points = value;
                OnPropertyChanged(nameof(Points));
            }
        }

        private bool _showClientLabel;
        /// <summary>
        /// True while a super user acts as one of their clients: the profile is the client's.
        /// </summary>
        public bool ShowClientLabel
        {
            get => _showClientLabel;
            set
            {
                _showClientLabel = value;
                OnPropertyChanged(nameof(ShowClientLabel));
            }
        }

        public string FullName => $"{Name} {Surname}";

        /// <summary>
        /// Name of the customer's level (the four categories a líder can be in).
        /// </summary>
        public string Level
        {
            get
            {
                var config = Configuration.Configuration.Instance;
                var levels = new Dictionary<string, string>
                {
                    { config.ActiveCategoryId.ToString(), "Activo" },
                    { config.DynamicCategoryId.ToString(), "Dinámico" },
                    { config.ExpertCategoryId.ToString(), "Experto" },
                    { config.ProfessionalCategoryId.ToString(), "Profesional" }
                };
                return Category != null && levels.TryGetValue(Category, out var level) ? level : "";
            }
        }

        /// <summary>
        /// The program's contact line, which the account's contact page calls.
        /// </summary>
        public string ContactPhone => Configuration.Configuration.Instance.ContactPhone;

        public void SetInfoFromCustomer(Customer customer)
        {
            Id = customer.Id;
            Card = customer.Card;
            Username = customer.UserName;
            Category = customer.Category;
            Name = customer.Name;
            Surname = customer.Surname;
            Email = customer.MailContactData;
            MobileNumber = customer.MobileContactData;
            Address = customer.Address;
            Zip = customer.Zip;
            GeoLevel1 = customer.GeoLevel1 ?? 0;
            GeoLevel2 = customer.GeoLevel2 ?? 0;
            GeoLevel3 = customer.GeoLevel3 ?? 0;
            ZoneId = customer.ZoneId;
            DynamicFields = customer.DynamicFields ?? new List<PersonalInfoDynamicField>();
            var billing = customer.BillingDataList?.FirstOrDefault();
            BillingDataMonthly = billing == null ? null : new MonthlyBillingData
            {
                BillingTarget = billing.BillingTarget,
                TotalMoneyInPeriod = billing.TotalMoneyInPeriod,
                AdvancePercentPeriod = billing.AdvancePercentPeriod
            };
            _points = (int)customer.Balance_points;
            // An empty name tells the bound views that every property changed.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// The load into the shared PrizesHolder, and the customer whose data it holds (a super
        /// user acting as a client swaps the profile).
        /// </summary>
        private static Task _benefitsPrizes = Task.CompletedTask;
        private static long _benefitsPrizesOf;

        /// <summary>
        /// Loads the Benefits area's data of this customer into PrizesHolder (catalog prizes,
        /// categories, catalogs, promotions, redeemed prizes awaiting a review) and the wish list,
        /// then raises the holder's StatusChanged. With useCache, data already loaded for this
        /// customer is kept; while a load runs, its task is returned.
        /// </summary>
        public Task GetBenefitsPrizes(bool useCache = true)
        {
            var holder = PrizesHolder.Instance;
            if (holder.IsSearching || (useCache && holder.PrizesComplete.Count > 0 && _benefitsPrizesOf == Id))
            {
                return _benefitsPrizes;
            }
            holder.IsSearching = true;
            _benefitsPrizesOf = Id;
            return _benefitsPrizes = SearchBenefitsPrizes(holder);
        }

        private async Task SearchBenefitsPrizes(PrizesHolder holder)
        {
            try
            {
                var prizes = new List<PrizeExchangedPrize>();
                GetPrizesByCustomerRP page;
                do
                {
                    page = await new GetPrizesByCustomerRQ
                    {
                        Session = await TokenResource.Instance.CustomerArea(),
                        Pagination = new Pagination { InitLimit = prizes.Count, RowCount = 300 }
                    }.Send();
                    if (!page.Success)
                    {
                        break;
                    }
                    prizes.AddRange(page.PrizeList.Select(PrizeExchangedPrize.From));
                } while (page.PrizeList.Count > 0 && prizes.Count < (page.Pagination?.RecordsTotal ?? 0));

                var categories = await new GetPrizesCategoriesRQ { Session = await TokenResource.Instance.CustomerArea() }.Send();
                var catalogs = await new GetCatalogsByCustomerRQ { Session = await TokenResource.Instance.CustomerArea() }.Send();
                var promotions = await new GetPromotionsOfTargetRQ { Session = await TokenResource.Instance.CustomerArea(), Status = 1 }.Send();
                var forReview = await new GetExchangePrizesRQ
                {
                    Session = await TokenResource.Instance.CustomerArea(),
                    PendingReviews = true
                }.Send();
                await WishListHolder.Instance.SearchWishList(prizes);

                holder.Clear();
                holder.PrizesComplete.AddRange(prizes);
                holder.PopularPrizesList.AddRange(prizes.Where(it => it.Outstanding));
                if (categories.Success)
                {
                    holder.CategoryList.AddRange(categories.CategoryList);
                }
                if (catalogs.Success)
                {
                    holder.CatalogList.AddRange(catalogs.Catalogs.Select(it => new PrizeCatalog.Catalog { Id = it.Id, Name = it.Description }));
                }
                if (promotions.Success)
                {
                    holder.PromotionsList.AddRange(promotions.Promotions);
                }
                if (forReview.Success)
                {
                    holder.PrizesForReviewList.AddRange(forReview.Prizes.SelectMany(it => it.PrizeList).Select(it => new PrizeExchange
                    {
                        Id = it.Prize.Id,
                        Title = it.Prize.Name,
                        Image = it.Prize.PathImageAbsolute,
                        Date = it.ExchangeDate,
                        CatalogId = it.Prize.IdCatalog,
                        Code = it.Prize.PrizeCode,
                        MovementId = it.MovementDeliver?.Id ?? 0
                    }));
                }
            }
            finally
            {
                holder.IsSearching = false;
                holder.NotifyStatusChanged();
            }
        }

        /// <summary>
        /// Empties the profile when the session ends.
        /// </summary>
        public void Clear()
        {
            SetInfoFromCustomer(new Customer());
            ShowClientLabel = false;
            PrizesHolder.Instance.Clear();
        }

        /// <summary>
        /// A copy that keeps no listeners of this one, to put the profile back later.
        /// </summary>
        public object Clone()
        {
            var copy = (CustomerProfile)MemberwiseClone();
            copy.PropertyChanged = null;
            copy.DynamicFields = new List<PersonalInfoDynamicField>(DynamicFields);
            return copy;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The customer's billing target of the month and how far the purchases went; Percent is the
    /// advance as a fraction, full at 1.
    /// </summary>
    public class MonthlyBillingData
    {
        public double BillingTarget { get; set; }
        public double TotalMoneyInPeriod { get; set; }
        public double AdvancePercentPeriod { get; set; }
        public double Percent => Math.Min(AdvancePercentPeriod / 100, 1);
    }
}
