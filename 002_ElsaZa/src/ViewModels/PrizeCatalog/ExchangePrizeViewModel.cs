/*
 * Redeems the cart's prizes for the signed-in customer. Init sets up the screen from the cart and
 * the shared CustomerProfile: which sections show, the saved reference text, and the state,
 * delegation and colony names found from the profile's geo level ids. Send runs through
 * RedeemPrizeCommand. It validates the entries, reads the current point balance from the service
 * and sends one exchange request per prize unit, each with shipping data from ShippingInfo. When
 * any unit succeeds, it updates the profile points, empties the cart and opens the success page.
 */
using System;
using bravovan.CustomerArea.Request;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ElsaZa.Configuration;
using ElsaZa.DynamicResources;
using ElsaZa.Models.Entry;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Models.Profile;
using ElsaZa.Views.PrizeCatalog;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.PrizeCatalog
{
    public class ExchangePrizeViewModel : BaseViewModel
    {

        public ICommand RedeemPrizeCommand { get; }
        public BaseEntry References { get; set; }


        public EmailEntry EmailEntry { get; set; }
        public EmailEntry ConfirmEmail { get; set; }

        public String Colony { get; set; }
        public String Delegation { get; set; }
        public String State { get; set; }
        public String Email { get; set; }
        /// <summary>
        /// When true, Send requires EmailEntry and ConfirmEmail to validate and to match, and
        /// shipments of digital certificates carry EmailEntry.Value instead of the profile email.
        /// </summary>
        private bool useOtherEmail;
        private bool showEmail;
        public bool UseOtherEmail
        {
            get => useOtherEmail; set
            {
                useOtherEmail = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Starts true through the field below. Init sets it to false only when every cart item is
        /// a digital certificate, and Send checks References only while it is true.
        /// </summary>
        public bool ShowAddress { get => showAddress; set
            {
                showAddress = value;
                OnPropertyChanged();
            } }
        public bool ShowEmail { get => showEmail; set {
                showEmail = value;
                OnPropertyChanged();
            } }
        public ObservableCollection<BaseAddress> Addresses { get; } = new ObservableCollection<BaseAddress>();
        private bool showAddress = true;

        public ExchangePrizeViewModel()
        {
            // Init is async void, so the constructor returns before the geo lookups finish; State,
            // Delegation, Colony and the address entry are filled in later.
            RedeemPrizeCommand = new Command(Send);
            Init();
        }

        public async void Init()
        {
            // For a cart holding one digital certificate and one physical prize, ShowEmail becomes
            // true but ShowAddress stays true, because only the All test below can hide the
            // address.
            if (Cart.Current.Items.Any(it => it.Prize.CategoryId == Configuration.Configuration.Instance.DigitalCertificateId))
            {
                ShowEmail = true;
                Email = CustomerProfile.Instance.Email;
            }
            if (Cart.Current.Items.All(it => it.Prize.CategoryId == Configuration.Configuration.Instance.DigitalCertificateId))
            {
                ShowAddress = false;
            }
           
            // References are shown and required only if some item is neither a digital certificate
            // nor in the JalviRoId category.
            References = new BaseEntry
            {
                Label = "Referencias",
                Value = CustomerProfile.Instance.DynamicFields.Find(it=> it.Id == Configuration.Configuration.Instance.ReferenceId)?.Value,
                Show = Cart.Current.Items.Any(it => it.Prize.CategoryId != Configuration.Configuration.Instance.JalviRoId && it.Prize.CategoryId != Configuration.Configuration.Instance.DigitalCertificateId),
                Required = Cart.Current.Items.Any(it => it.Prize.CategoryId != Configuration.Configuration.Instance.JalviRoId && it.Prize.CategoryId != Configuration.Configuration.Instance.DigitalCertificateId)
            };
           
            EmailEntry = new EmailEntry
            {
                Label = "Correo Electrónico"
            };
            ConfirmEmail = new EmailEntry
            {
                Label = "Confirma la dirección de correo"
            };
            // Each lookup narrows by the level above it: states for the country, delegations under
            // GeoLevel1, colonies under GeoLevel2. A missing list or an id not in it leaves that
            // name null through the ?. chain.
            var estado = (await GeoLevelsResources.Instance.GeoLevelsWithCache(Configuration.Configuration.Instance.CountryCode,
                    WSClient.Model.Enum.GeoLevelID.GeoLevel1More))
                ?.Find(it => it.Id == CustomerProfile.Instance.GeoLevel1)?.Name;
            // A GeoLevel1 of 0 skips the delegation request entirely, and likewise GeoLevel2 of 0
            // for the colony.
            var delegacion = CustomerProfile.Instance.GeoLevel1 != 0
                ? (await GeoLevelsResources.Instance.GeoLevelsWithCache(CustomerProfile.Instance.GeoLevel1, WSClient.Model.Enum.GeoLevelID.GeoLevel2More))
                ?.Find(it => it.Id == CustomerProfile.Instance.GeoLevel2)?.Name
                : null;

            var colonia = CustomerProfile.Instance.GeoLevel2 != 0
                ? (await GeoLevelsResources.Instance.GeoLevelsWithCache((CustomerProfile.Instance.GeoLevel2), WSClient.Model.Enum.GeoLevelID.GeoLevel3More))
                ?.Find(it => it.Id == CustomerProfile.Instance.GeoLevel3)?.Name
                : null;

            this.State = estado;
            this.Delegation = delegacion;
            this.Colony = colonia;
            // Adds the profile's own shipping address as the single preselected entry, using the
            // names resolved above.
            this.Addresses.Add(new PhysicalAddress()
            {
                Description = "Mi dirección de envío",
                Name = CustomerProfile.Instance.Name,
                Street = CustomerProfile.Instance.Address,
                ZipCode = CustomerProfile.Instance.Zip,
                Colony = colonia,
                Municipality = delegacion,
                State = estado,
                Selected = true
            });

        }

        public async void Send()
        {


            // Stops a second tap from starting another redemption while one is still running.
            if (IsBusy)
            {
                return;
            }

            // Each failed check returns before IsBusy is set, so the user can correct the entry
            // and send again.
            if (ShowAddress && !References.Validate())
            {
                return;
            }

            if (UseOtherEmail && !EmailEntry.Validate())
            {
                return;
            }
            if (UseOtherEmail && !ConfirmEmail.Validate())
            {
                return;
            }


            if (UseOtherEmail && EmailEntry.Value != ConfirmEmail.Value)
            {
                ShowToastModal("Canje de premios", "La confirmación de email no coincide.", ToastModal.Type.ERROR);
                return;
            }

            IsBusy = true;


            // The balance is read fresh from the service rather than taken from CustomerProfile,
            // and it is the only limit checked before each unit is sent.
            var request = new GetCustomerRQ() { Session = await TokenResource.Instance.CustomerArea() };
            var customerData = await request.Send();
            if (customerData.AnswerCode != 0)
            {
                this.ShowToastModal("Canje de premios", "No se puso completar el canje, intente mas tarde.", ToastModal.Type.ERROR);
                IsBusy = false;
                return;
            }
            var customerPoints = customerData.Customer.Balance_points;
            List<int> responses = new List<int>();
            foreach (var prize in Cart.Current.Items)
            {
                // An item priced above the whole balance adds a single 44 for the item, whatever
                // its quantity, and no request is sent for it.
                if (customerPoints < prize.Prize.Points)
                {
                    responses.Add(44);
                    continue;

                }

                // Every unit is its own request with Quantity 1. For example, with a balance of
                // 500 and a 200-point prize of quantity 3, two units are sent. If the replies
                // report balances of 300 and then 100, the third unit finds 100 < 200, adds 44 and
                // leaves the loop.
                for (int i = 1; i <= prize.Quantity; i++)
                {
                    if (customerPoints < prize.Prize.Points)
                    {
                        responses.Add(44);
                        break;
                    }
                    var request1 = new ExchangePrizesRQ()
                    {
                        Session = await TokenResource.Instance.CustomerArea(),
                        ShippingInformation = ShippingInfo(prize.Prize.CategoryId != Configuration.Configuration.Instance.DigitalCertificateId)
                    };
                    request1.ExchangeablePrizes.Add(new WSClient.Model.ExchangeablePrize
                    {
                        PrizeId = prize.Prize.Id,
                        prizeCode = prize.Prize.Code,
                        Quantity = 1,
                        PointUse = prize.Prize.Points,
                        CatalogId = prize.Prize.CatalogId
                    });

                    var response1 = await request1.Send();
                    // A failed reply adds its answer code and leaves the balance unchanged, so
                    // the next unit is still tried.
                    if (response1.AnswerCode == 0)
                    {
                        responses.Add(0);

                        // The balance is replaced with the figure the service returns, not reduced
                        // locally, so later units and items are checked against the server's
                        // balance.
                        customerPoints = (int)response1.Customer.BalancePoints;
                    }
                    else
                    {
                        responses.Add(response1.AnswerCode);
                    }

                }
            }
            // Shows the error only when no unit succeeded. With an empty cart the list stays
            // empty, TrueForAll returns true and this error is shown.
            if (responses.TrueForAll(it => it != 0))
            {
                IsBusy = false;
                ShowToastModal("Ocurrió un error", "No se pudo realizar tu canje, verifica que tienes los puntos sufientes o comunicate con nosotros", ToastModal.Type.ERROR);
                return;
            }
            // Reached when at least one unit succeeded. The whole cart is cleared even if some
            // units failed.
            CustomerProfile.Instance.Points = (int)customerPoints;
            Cart.Current.CleanCart();
            CustomerProfile.Instance.GetBenefitsPrizes(false);
            // The page gets true only when every recorded response is 0, so a mix such as [0, 0,
            // 44] opens it with false.
            var modal = new SuccessExchangePage(responses.TrueForAll(it => it == 0));
            await Application.Current.MainPage.Navigation.PushModalAsync(modal);
            IsBusy = false;
        }


        /// <summary>
        /// Builds the shipping data sent with each exchange request.
        /// </summary>
        private ShippingInformation ShippingInfo(bool useAddress)
        {
            if (useAddress)
            {
                return new ShippingInformation
                {
                    Address1 = CustomerProfile.Instance.Address + " " + Colony,
                    Address2 = Delegation ?? "",
                    Address3 = State ?? "",
                    ContactTelephone = CustomerProfile.Instance.MobileNumber != null ? CustomerProfile.Instance.MobileNumber.Length >= 12 ? CustomerProfile.Instance.MobileNumber.Remove(0, 2) : CustomerProfile.Instance.MobileNumber : "",
                    Zip = CustomerProfile.Instance.Zip,
                    ContactName = CustomerProfile.Instance.Name,
                    VisitHour = CustomerProfile.Instance.Email,
                    Note = References.Value
                };
            }

            else
            {
                return new ShippingInformation
                {
                    ContactTelephone = CustomerProfile.Instance.MobileNumber != null ? CustomerProfile.Instance.MobileNumber.Length >= 12 ? CustomerProfile.Instance.MobileNumber.Remove(0, 2) : CustomerProfile.Instance.MobileNumber : "",
                    ContactName = CustomerProfile.Instance.Name,
                    VisitHour = UseOtherEmail ? EmailEntry.Value : CustomerProfile.Instance.Email
                };
            }


        }

        /// <summary>
        /// Reloads the customer and stores References.Value under ReferenceId, updating the field
        /// if it exists and adding it otherwise, then sends the modified customer back.
        /// </summary>
        private async Task UpdateProfile()
        {
            var request = new GetCustomerRQ() { Session = await TokenResource.Instance.CustomerArea() };
            var response = await request.Send();
            if (response.AnswerCode != 0)
            {
                return;
            }
            var index = response.Customer.DynamicFields.FindIndex(it => it.Id == Configuration.Configuration.Instance.ReferenceId);

            if (index >= 0)
            {
                response.Customer.DynamicFields[index].Value = References.Value ?? "";
            }
            else
            {
                response.Customer.DynamicFields.Add(new PersonalInfoDynamicField { Id = Configuration.Configuration.Instance.ReferenceId, Value = References.Value ?? "" });
            }
            // Keeps numeric values only when above 0 and other values only when non-blank. For
            // example, "0" and " " are dropped while "12" and "abc" are kept.
            response.Customer.DynamicFields = response.Customer.DynamicFields.FindAll(it => !long.TryParse(it.Value, out var value) ? it.Value.Trim() != "" : value > 0);
            var request1 = new ModifyCustomerRQ() { Session = await TokenResource.Instance.CustomerArea(), Customer = response.Customer };
            await request1.Send();
        }

    }
}
