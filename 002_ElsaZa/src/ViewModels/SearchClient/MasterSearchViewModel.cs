/*
 * Backs the master client search and the switch into a chosen client's session. Init loads every
 * client into ClientsComplete with its searchable text flattened, ApplyFilter narrows them by
 * SearchText into ClientsReference, and Clients shows that list twenty at a time through
 * ItemsTreshold. InitChild (from the list) and SearchByCard (by account number) both stack the
 * current customer and token, then start an SSO session for the card.
 */
using System;
using ElsaZa.Common;
using Xamarin.Forms;
using System.Windows.Input;
using ElsaZa.ViewModels;
using ElsaZa.Views.SearchClient;
using System.Linq;
using System.Collections.Generic;
using ElsaZa.Models.Entry;
using ElsaZa.Configuration;
using ElsaZa.Models.Client;
using WSClient.Model;
using ElsaZa.Models.Profile;
using ElsaZa.Session;
using WSClient.Terminal.Response;
using ElsaZa.Extensions;
using WSClient.Terminal;
using WSClient.Terminal.Request;
using WSClient;
using ElsaZa.Views.Templates.Modal;

namespace ElsaZa.ViewModels.SearchClient
{
    public class MasterSearchViewModel : BaseViewModel
    {
        public NumberEntry Card { get; set; }
        public MasterSearchViewModel()
        {
            // Init is async void and is called before Card and the commands are assigned. It runs
            // only until its first await, and then the constructor continues.
            Init();
            Card = new NumberEntry
            {
                Label = "Número de cuenta"
            };
            ItemTresholdCommand = new Command(ItemsTreshold);
            SearchByCardCommand = new Command(SearchByCard);
        }
        public async void Init()
        {
            IsBusy = true;
           
            // The list is always requested here, and once more if the cache is still null. A
            // second null ends loading with nothing shown.
            await ClientsHolder.Shared.SearchClients();
            var list = ClientsHolder.Shared.ListOfClients();
            if (list == null)
            {
                await ClientsHolder.Shared.SearchClients();
                list = ClientsHolder.Shared.ListOfClients();
            }

            if (list == null)
            {
                IsBusy = false;
                return;
            }

            foreach (var it in list)
            {
                String routeString = it.DynamicFields.Find(it2 => it2.Id == Configuration.Configuration.Instance.PresaleRoute)?.Value ?? "";
                String destString = it.DynamicFields.Find(it2 => it2.Id == Configuration.Configuration.Instance.DepartRoute)?.Value ?? "";
                var level = await DynamicResources.CategoryResource.Instance.Categories();
                // Route is the presale and depart routes joined by a space, each empty when
                // absent. A ZoneId missing from ZoneDictionary becomes "Sin zona".
                ClientsComplete.Add(new CustomerClient
                        {
                            Id = it.Id,
                            Name = it.Name + " " + it.Surname,
                            Level = level.Find(it2 => it2.Id.ToString() == it.Category)?.Name,
                            Card = it.Card,
                            Email = it.MailContactData,
                            Route = routeString + " " + destString,
                            Zone = Configuration.ZoneDictionary.Map.ContainsKey(it.ZoneId) ? Configuration.ZoneDictionary.Map[it.ZoneId] : "Sin zona",
                        }
                    );
            }
            ApplyFilter();
            IsBusy = false;
        }

        public async void InitChild(String card)
        {
            IsBusy = true;

            // The profile clone and the customer-area token are pushed before the token is cleared
            // and InitSessionSSO runs. This way the stacks keep the state that was active before
            // the switch.
            StackCustomerHolder.Shared.CustomerStack.Push((CustomerProfile)CustomerProfile.Instance.Clone());
            StackCustomerHolder.Shared.TokenStack.Push(await TokenResource.Instance.CustomerArea());
            TokenResource.Instance.ClearCustomerAreaToken();
            await Principal.Shared.InitSessionSSO(card);

            IsBusy = false;
            // Unlike SearchByCard, this path shows DevelMainPage, and IsBusy is cleared before the
            // page is replaced.
            Application.Current.MainPage = new Views.DevelMainPage();
        }

        private int _itemTresholdTrans;
        /// <summary>
        /// ItemsTreshold sets this to -1 once no filtered clients remain, and ApplyFilter sets it
        /// back to 1.
        /// </summary>
        public int ItemTresholdTrans
        {
            get => _itemTresholdTrans;
            set
            {
                _itemTresholdTrans = value;
                OnPropertyChanged("ItemTresholdTrans");
            }
        }
        public ICommand ItemTresholdCommand { get; }

        /// <summary>
        /// Offset of the next ClientsReference item to show. ApplyFilter sets it to 20, and each
        /// ItemsTreshold call adds 20.
        /// </summary>
        int CurrentPage { get; set; }

        void ItemsTreshold()
        {
            if ((ClientsReference.Count - CurrentPage) < 0)
            {
                ItemTresholdTrans = -1;
                return;
            }
            if (IsBusy)
                return;
            IsBusy = true;
            // Example with 45 matches and offset 20: 25 remain and 25/20 is 1, so 20 are added and
            // the offset becomes 40. Then 5 remain and 5/20 is 0, so 5%20 = 5 are added and the
            // offset becomes 60. The next call finds 45-60 below zero and sets -1.
            Clients.AddRange(ClientsReference.GetRange(CurrentPage, (ClientsReference.Count - CurrentPage) / 20 > 0 ? 20 : (ClientsReference.Count - CurrentPage) % 20));
            CurrentPage += 20;
            IsBusy = false;
        }

        private string _searchText = "";
        /// <summary>
        /// Setting the text does not filter by itself; ApplyFilter has to be called afterwards.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Clients is the visible page, ClientsReference is the filtered list it is cut from, and
        /// ClientsComplete holds every loaded client. ApplyFilter rebuilds the first two together.
        /// </summary>
        public RangeObservableCollection<CustomerClient> Clients { get; } = new RangeObservableCollection<CustomerClient>();
        public List<CustomerClient> ClientsComplete { get; } = new List<CustomerClient>();
        public List<CustomerClient> ClientsReference { get; } = new List<CustomerClient>();

        public void ApplyFilter()
        {
            Clients.Clear();
            ClientsReference.Clear();
            CurrentPage = 20;
            ItemTresholdTrans = 1;
            if (!String.IsNullOrEmpty(SearchText))
            {
                ClientsReference.AddRange(ClientsComplete.FindAll(
                    it =>
                    {
                        var IsStillTrue = true;

                        // Every space-separated word, lowercased and without diacritics, must
                        // appear in the joined name, level, zone, email and route. For example,
                        // "ana norte" matches "Ána Pérez" in zone "Norte".
                        foreach (var name in SearchText.Split(' '))
                        {
                            IsStillTrue = IsStillTrue && (Common.Utilities.RemoveDiacritics((it.Name + " " + it.Level + " " + it.Zone + " " + it.Email + " " + it.Route).ToLower()).Contains(Common.Utilities.RemoveDiacritics(name.ToLower())));
                        }
                        return IsStillTrue;
                    }
                ));
            }
            else
            {
                ClientsReference.AddRange(ClientsComplete);
            }
            // Only the first 20 matches are shown; ItemsTreshold appends the rest.
            Clients.AddRange(ClientsReference.Take(CurrentPage));
            
        }


        public ICommand SearchByCardCommand { get; }
        public async void SearchByCard()
        {
            // An invalid card returns before IsBusy is set, and every later exit resets it.
            if (!Card.Validate())
                return;

            IsBusy = true;

            var getRequest = new GetInfoRQ();
            getRequest.SessionID = await TokenResource.Instance.Terminal();
            getRequest.Card = Card.Value.Trim();

            GetInfoRP response = await getRequest.Send();

            // AnswerCode 0 is success. Code 59 gets the same not-found warning used for an
            // ineligible category below, and any other code shows the server's message.
            if (response.AnswerCode != 0)
            {
                if (response.AnswerCode == 59)
                {
                    ShowToastModal("Búsqueda de cliente", "No existe un Líder con ese número de cuenta.", ToastModal.Type.WARNING);
                    IsBusy = false;
                    return;
                }

                ShowToastModal("Búsqueda de cliente", response.Message, ToastModal.Type.ERROR);
                IsBusy = false;
                return;
            }

            var customer = response.Customer;

            // The customer is accepted only in one of the four configured categories and only with
            // status 1 or 4. Otherwise no session state is changed.
            if (customer.BalanceData.Category != Configuration.Configuration.Instance.ActiveCategoryId
                && customer.BalanceData.Category != Configuration.Configuration.Instance.DynamicCategoryId
                && customer.BalanceData.Category != Configuration.Configuration.Instance.ExpertCategoryId
                && customer.BalanceData.Category != Configuration.Configuration.Instance.ProfessionalCategoryId)
            {
                ShowToastModal("Búsqueda de cliente", "No existe un Líder con ese número de cuenta.", ToastModal.Type.WARNING);
                IsBusy = false;
                return;
            }

            if (customer.BalanceData.Status != 1 && customer.BalanceData.Status != 4)
            {
                ShowToastModal("Búsqueda de cliente", "Esta cuenta se encuentra bloqueada.", ToastModal.Type.WARNING);
                IsBusy = false;
                return;
            }

            StackCustomerHolder.Shared.CustomerStack.Push((CustomerProfile)CustomerProfile.Instance.Clone());
            StackCustomerHolder.Shared.TokenStack.Push(await TokenResource.Instance.CustomerArea());
            TokenResource.Instance.ClearCustomerAreaToken();
            await Principal.Shared.InitSessionSSO(Card.Value.Trim());

            Application.Current.MainPage = new Views.MainPage();
            IsBusy = false;
        }
    }
}
