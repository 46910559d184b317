using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using bravovan.Model;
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
        /// Empties the profile when the session ends.
        /// </summary>
        public void Clear()
        {
            SetInfoFromCustomer(new Customer());
            ShowClientLabel = false;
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
