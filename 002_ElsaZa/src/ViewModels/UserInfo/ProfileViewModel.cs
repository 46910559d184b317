/*
 * Backs the profile screen: it loads the customer's data from the session, builds one shipping
 * address from the stored geographic levels, and saves edited contact details. The constructor
 * starts Init and InitAddress without awaiting either, so they run at the same time. UpdateProfile
 * fetches the full customer record from the server, overwrites only the mobile, email and phone
 * fields, and sends it back. It then refreshes the shared CustomerProfile and returns to the root
 * of the account navigation.
 */
using ElsaZa.DynamicResources;
using ElsaZa.Models;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using ElsaZa.Views.Templates.Modal;
using System.Collections.ObjectModel;
using System.Windows.Input;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using System;
using WSClient.Model;
using WSClient.Model.Enum;
using ElsaZa.Configuration;
using ElsaZa.Common;

namespace ElsaZa.ViewModels.UserInfo
{
    public class ProfileViewModel : BaseViewModel
    {
        #region Properties

        public CustomerRegistration Customer { get; set; }

        public ObservableCollection<BaseAddress> Addresses { get; } = new ObservableCollection<BaseAddress>();        

        #endregion

        #region ICommands

        public ICommand UpdateCommand { get; }

        #endregion

        #region Public methods

        public ProfileViewModel()
        {
            Customer = new CustomerRegistration();
            UpdateCommand = new Command(UpdateProfile);
            Init();
            InitAddress();
        }

        public async void Init()
        {
            IsBusy = true;
            await Customer.FillWithSessionData();
            // Contact fields are left editable after filling from the session data.
            Customer.Email.IsReadOnly = false;
            Customer.MobilePhone.IsReadOnly = false;
            Customer.Phone.IsReadOnly = false;
            this.IsBusy = false;
        }
        public async void UpdateProfile()
        {
            if (!Customer.Validate()) return;
            // Validation runs before the busy check, so a second tap during a save still triggers
            // validation.
            if (IsBusy) return;                

            IsBusy = true;

            // The full server record is fetched first, so fields the screen does not edit are sent
            // back unchanged.
            var getRQ = new bravovan.CustomerArea.Request.GetCustomerRQ
            {
                Session = await TokenResource.Instance.CustomerArea()
            };
            var getRS = await getRQ.Send();

            if(getRS.AnswerCode != 0)
            {
                // Every early exit resets IsBusy so the command can be used again.
                ShowToastModal("", getRS.Message, ToastModal.Type.ERROR);
                IsBusy = false;
                return;
            }

            var request = new bravovan.CustomerArea.Request.ModifyCustomerRQ
            {
                Session = await TokenResource.Instance.CustomerArea()
            };

            var cst = getRS.Customer;
            cst.MobileContactData = Customer.MobilePhone.Value;
            cst.MailContactData = Customer.Email.Value;
            cst.TelephoneContactData = Customer.Phone.Value;
            // Dynamic fields with a null or empty value are dropped from the record before it is
            // sent.
            cst.DynamicFields = cst.DynamicFields.FindAll(it => !string.IsNullOrEmpty(it.Value));

            request.Customer = cst;
            var response = await request.Send();

            if (response.AnswerCode != 0)
            {
                this.ShowToastModal("Ha ocurrido un error", response.Message, Views.Templates.Modal.ToastModal.Type.ERROR);
                IsBusy = false;
                return;
            }

            

            // Re-reads the customer after saving. CustomerProfile is updated only if this read
            // succeeds, but the success message and navigation run either way.
            var getRQ1 = new bravovan.CustomerArea.Request.GetCustomerRQ
            {
                Session = await TokenResource.Instance.CustomerArea()
            };
            var getRS1 = await getRQ1.Send();
            if (getRS1.AnswerCode == 0)
            {
                CustomerProfile.Instance.SetInfoFromCustomer(getRS1.Customer);
            }                        

            MessageStack.Shared.Put("Perfil Actualizado");

            await Common.NavigationHolder.Shared.MyAccountNavigation.PopToRootAsync();

            IsBusy = false;
        }
        
        /// <summary>
        /// Resolves three nested geographic levels from CustomerProfile. The first lookup, by
        /// country code, gives the State name; the list under GeoLevel1 gives the Municipality
        /// name; and the list under GeoLevel2 gives the Colony name. When a parent level id is 0,
        /// the lookup below it is skipped and that name stays null.
        /// </summary>
        public async void InitAddress()
        {
            var municipality = (await DynamicResources.GeoLevelsResources.Instance.GeoLevelsWithCache(Configuration.Configuration.Instance.CountryCode, GeoLevelID.State))?.Find(it => it.Id == CustomerProfile.Instance.GeoLevel1);
            var location = CustomerProfile.Instance.GeoLevel1 != 0 ? (await DynamicResources.GeoLevelsResources.Instance.GeoLevelsWithCache(CustomerProfile.Instance.GeoLevel1, GeoLevelID.Municipality))?.Find(it => it.Id == CustomerProfile.Instance.GeoLevel2) : null;
            var district = CustomerProfile.Instance.GeoLevel2 != 0 ? (await DynamicResources.GeoLevelsResources.Instance.GeoLevelsWithCache(CustomerProfile.Instance.GeoLevel2, GeoLevelID.Location))?.Find(it => it.Id == CustomerProfile.Instance.GeoLevel3) : null;
            var address = new PhysicalAddress
            {
                Description = "Mi dirección de envío",
                Name = CustomerProfile.Instance.Name,
                Street = CustomerProfile.Instance.Address,
                ZipCode = CustomerProfile.Instance.Zip,
                Colony = district?.Name,
                Municipality = location?.Name,
                State = municipality?.Name,
                Selected = true
            };

            // Adds one address each time the method runs. The constructor calls it once.
            Addresses.Add(address);
        }

        #endregion
    }
}
