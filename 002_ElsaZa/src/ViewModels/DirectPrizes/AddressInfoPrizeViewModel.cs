/*
 * Collects a shipping address for a physical direct prize and exchanges the prize through
 * ExchangePrizesRQ. The prize comes from the static Prize property, which
 * DirectPrizeDetailViewModel.Redeem sets before pushing the address modal. Prize is therefore
 * shared by every instance and must be set before SendPrize runs. The constructor creates the form
 * entries and starts GetStates, which loads the states and, through ChangeState, reloads
 * municipalities whenever the state changes. On success the shared direct-prize data and list are
 * refreshed and the modal is swapped for a success modal; on failure a fail modal is pushed over
 * the form.
 */
using System;
using System.Threading.Tasks;
using ElsaZa.Common;
using ElsaZa.Configuration;
using ElsaZa.DynamicResources;
using ElsaZa.Models.DirectPrize;
using ElsaZa.Models.Entry;
using ElsaZa.Views.DirectPrizes;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.Model;
using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;

namespace ElsaZa.ViewModels.DirectPrizes {
    public class AddressInfoPrizeViewModel : BaseViewModel {
        public static DirectPrize Prize { get; set; }

        public BaseEntry Address { get; set; }

        public BaseEntry Colony { get; set; }

        public PickerEntry State { get; set; }

        public PickerEntry Delegation { get; set; }

        public BaseEntry References { get; set; }

        public ZipCodeEntry ZipCode { get; set; }

        public PhoneEntry MobileNumber { get; set; }

        public EmailEntry Email { get; set; }

        public Command CancelCommand { get; }

        public Command SendCommand { get; }

        public AddressInfoPrizeViewModel() {
            Address = new BaseEntry {Label = "Dirección"};
            Colony = new BaseEntry {Label = "Colonia"};
            State = new PickerEntry {Label = "Estado"};
            Delegation = new PickerEntry {Label = "Municipio"};
            References = new BaseEntry {Label = "Referencias"};
            ZipCode = new ZipCodeEntry {Label = "Código Postal"};
            MobileNumber = new PhoneEntry {Label = "Teléfono Celular"};
            Email = new EmailEntry {Label = "Correo Electrónico"};

            SendCommand = new Command(SendPrize);
            CancelCommand = new Command(Cancel);

            GetStates();
        }

        public async void SendPrize() {
            // Validation runs before the busy check, so a tap while a send is in flight still
            // validates the form.
            if (!Validate()) {
                return;
            }

            if (IsBusy) {
                return;
            }

            IsBusy = true;

            // ExchangeablePrizes uses a collection initializer, which calls Add on the list the
            // request already holds; the request exchanges exactly one unit of this prize.
            ExchangePrizesRQ exchangeRQ = new ExchangePrizesRQ {
                Session = await TokenResource.Instance.CustomerArea(),
                VoucherCode = Prize.VoucherCode,
                ShippingInformation = ShippingInfo(),
                ExchangeablePrizes = {
                    new ExchangeablePrize {
                        PrizeId = Prize.Id,
                        prizeCode = Prize.Code,
                        Quantity = 1
                    }
                }
            };

            var response = await exchangeRQ.Send();

            if (response.Success) {
                // The holder is reloaded before DirectPrizeListViewModel.Shared.Init, because Init
                // rebuilds its list from the holder's PrizeList.
                await DirectPrizeHolder.Shared.SearchPrizes();
                DirectPrizeListViewModel.Shared.Init();
                await Application.Current.MainPage.Navigation.PopModalAsync();

                DirectPrizeModalPage directPrizeModalPage = new DirectPrizeModalPage(DirectPrizeModalPage.Type.SUCCESS_PRIZE);
                await Application.Current.MainPage.Navigation.PushModalAsync(directPrizeModalPage);
            }
            else {
                await Application.Current.MainPage.Navigation.PushModalAsync(new DirectPrizeModalPage(DirectPrizeModalPage.Type.FAIL));
            }

            IsBusy = false;
        }

        /// <summary>
        /// Joins street and colony into Address1 with a space and takes the descriptions of the
        /// selected municipality and state. References fills both ContactName and Note, and the
        /// email travels in VisitHour.
        /// </summary>
        private ShippingInformation ShippingInfo() {
            ShippingInformation shippingInformation = new ShippingInformation {
                Address1 = $"{Address.Value} {Colony.Value}",
                Address2 = Delegation.Value.GetDescription(),
                Address3 = State.Value.GetDescription(),
                Zip = ZipCode.Value,
                ContactName = References.Value,
                ContactTelephone = MobileNumber.Value,
                VisitHour = Email.Value,
                Note = References.Value
            };

            return shippingInformation;
        }

        public async void GetStates() {
            State.ElementChanged += async (e, a) => {
                await ChangeState();
            };

            // States are fetched only when the picker has no options yet.
            if (State.Options.Count > 0) {
                return;
            }

            var states = await GeoLevelsResources.Instance.GeoLevelsWithCache(Configuration.Configuration.Instance.CountryCode,
                        WSClient.Model.Enum.GeoLevelID.STATE);
            State.Options.AddRange(states);
        }

        public async Task ChangeState() {
            // Clearing the state selection leaves the municipality options as they are.
            if (State.Value == null) {
                return;
            }

            IsBusy = true;

            var delegations = await GeoLevelsResources.Instance.GeoLevelsWithCache(State.Value.GetSelectedId(), WSClient.Model.Enum.GeoLevelID.MUNICIPALITY);

            Delegation.Options.Clear();
            foreach (var delegation in delegations) {
                Delegation.Options.Add(delegation);
            }

            // The municipality selection is cleared after the options are replaced, so a
            // municipality from the previous state cannot be sent.
            Delegation.Value = null;

            IsBusy = false;
        }

        public async void Cancel() {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        public bool Validate() {
            // The non-short-circuit & calls Validate on every entry, even after one has failed.
            return Address.Validate() &
                Colony.Validate() &
                State.Validate() &
                Delegation.Validate() &
                References.Validate() &
                ZipCode.Validate() &
                MobileNumber.Validate() &
                Email.Validate();
        }
    }
}
