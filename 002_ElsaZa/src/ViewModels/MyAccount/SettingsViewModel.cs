/*
 * Edits the customer's app, email and phone notification preferences, which are stored as dynamic
 * fields holding "1" or "0". The constructor reads them from the cached CustomerProfile, and any
 * later property change raises HasChanges. Save fetches the full customer record from the service
 * on first use and keeps it, then writes the three flags into its dynamic fields and sends the
 * whole record back. On success it refreshes the cached profile from a new fetch. Each request
 * obtains its own session token first.
 */
#nullable enable
using System;
using System.Windows.Input;

using Xamarin.Forms;

using bravovan.CustomerArea.Request;
using bravovan.CustomerArea.Response;
using WSClient.Model;

using ElsaZa.Models;
using ElsaZa.Models.Profile;
using ElsaZa.Views.Templates.Modal;
using ElsaZa.Configuration;

namespace ElsaZa.ViewModels.MyAccount
{
    public class SettingsViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Setting a flag marks HasChanges even when the value does not actually change.
        /// </summary>
        private bool byApp;
        public bool ByApp
        {
            get => byApp;
            set
            {
                byApp = value;
                OnPropertyChanged(nameof(ByApp));
                HasChanges = true;
            }
        }

        private bool byEmail;
        public bool ByEmail
        {
            get => byEmail;
            set
            {
                byEmail = value;
                OnPropertyChanged(nameof(ByEmail));
                HasChanges = true;
            }
        }

        private bool byPhone;
        public bool ByPhone
        {
            get => byPhone;
            set
            {
                byPhone = value;
                OnPropertyChanged(nameof(ByPhone));
                HasChanges = true;
            }
        }

        private bool hasChanges;
        public bool HasChanges 
        {
            get => hasChanges;
            set
            {
                hasChanges = value;
                OnPropertyChanged(nameof(HasChanges));
            }
        }
        #endregion

        #region Commands
        public ICommand SaveCommand { get; }
        #endregion

        /// <summary>
        /// Server copy of the customer, fetched on the first Save and reused on later ones; edits
        /// made to it by a failed save remain in it.
        /// </summary>
        bravovan.Model.Customer? Customer = null;

        #region Constructor
        public SettingsViewModel()
        {
            // Each preference is looked up by its field id from Configuration; a missing field
            // reads as false, and only the exact value "1" reads as true.
            var nByAppDynamicField = CustomerProfile.Instance.DynamicFields.Find(it => { return it.Id == Configuration.Configuration.Instance.NotificationApp; });
            var nByEmailDynamicField = CustomerProfile.Instance.DynamicFields.Find(it => { return it.Id == Configuration.Configuration.Instance.NotificationEmail; });
            var nByPhoneDynamicField = CustomerProfile.Instance.DynamicFields.Find(it => { return it.Id == Configuration.Configuration.Instance.NotificationPhone; });

            ByApp = nByAppDynamicField != null ? nByAppDynamicField.Value == "1" : false;
            ByEmail = nByEmailDynamicField != null ? nByEmailDynamicField.Value == "1" : false;
            ByPhone = nByPhoneDynamicField != null ? nByPhoneDynamicField.Value == "1" : false;

            SaveCommand = new Command(Save);

            // Runs last because each flag setter above has already set HasChanges to true.
            HasChanges = false;
        }

        #endregion

        #region Methods
        public async void Save()
        {
            // If the fetch returns no customer, an error toast is shown and nothing is saved;
            // Customer stays null, so the next Save fetches again.
            if(Customer == null)
            {
                var CustomerRS = new GetCustomerRQ()
                {
                    Session = await WSClient.TokenResource.Instance.CustomerArea()
                };
                var rsCustomer = await CustomerRS.Send();
                if (rsCustomer.Customer == null)
                {
                    ShowToastModal("Ha ocurrido un error", rsCustomer.Message, ToastModal.Type.ERROR);
                    return;
                }
                Customer = rsCustomer.Customer;
            }
            
             // FindIndex returns -1 when a field is absent; that field is then appended below, and
             // otherwise it is overwritten in place.
             var napIndex = Customer.DynamicFields.FindIndex(it => { return it.Id == Configuration.Configuration.Instance.NotificationApp; });
            var nemailIndex = Customer.DynamicFields.FindIndex(it => { return it.Id == Configuration.Configuration.Instance.NotificationEmail; });
            var npIndex = Customer.DynamicFields.FindIndex(it => { return it.Id == Configuration.Configuration.Instance.NotificationPhone; });

            if (napIndex == -1)
            {
                Customer.DynamicFields.Add(new PersonalInfoDynamicField()
                {
                    Id = Configuration.Configuration.Instance.NotificationApp,
                    Value = ByApp ? "1" : "0"
                });
            }
            else
            {
                Customer.DynamicFields[napIndex].Value = ByApp ? "1" : "0";
            }

            if (nemailIndex == -1)
            {
                
                Customer.DynamicFields.Add(new PersonalInfoDynamicField()
                {
                    Id = Configuration.Configuration.Instance.NotificationEmail,
                    Value = ByEmail ? "1" : "0"
                });
            }
            else
            {
                Customer.DynamicFields[nemailIndex].Value = ByEmail ? "1" : "0";
            }

            if (npIndex == -1)
            {
                Customer.DynamicFields.Add(new PersonalInfoDynamicField()
                {
                    Id = Configuration.Configuration.Instance.NotificationPhone,
                    Value = ByPhone ? "1" : "0"
                });
            }
            else
            {
                Customer.DynamicFields[npIndex].Value = ByPhone ? "1" : "0";
            }

            // Fields with a null or empty value are dropped from the record before sending, so
            // such fields from the server copy are not sent back.
            var fieldsWithoutEmptyValues = Customer.DynamicFields.FindAll(it => { return !string.IsNullOrEmpty(it.Value); });
            Customer.DynamicFields = fieldsWithoutEmptyValues;
            var ModifyCustomerRQ = new ModifyCustomerRQ()
            {
                Session = await WSClient.TokenResource.Instance.CustomerArea(),
                Customer = Customer
            };

            var rsModify = await ModifyCustomerRQ.Send();

            // Any nonzero AnswerCode counts as failure; returning here leaves HasChanges true, so
            // the user can retry the save.
            if (rsModify.AnswerCode != 0)
            {
                ShowToastModal("Ha ocurrido un error", rsModify.Message, ToastModal.Type.ERROR);
                return;
            }

            // The confirmation appears before the profile refresh below has run.
            ShowBlackModal("Preferencias guardadas");

            // A fresh fetch updates the cached CustomerProfile that the constructor reads; if it
            // fails, the cache keeps its old values but the save still counts as done.
            var rq = new GetCustomerRQ()
            {
                Session = await WSClient.TokenResource.Instance.CustomerArea()
            };

            var rs = await rq.Send();
            if (rs.AnswerCode == 0)
            {
                CustomerProfile.Instance.SetInfoFromCustomer(rs.Customer);
            }

           

            // Reached after every successful modify, whatever the refresh returned.
            HasChanges = false;
        }
        #endregion
    }
}
