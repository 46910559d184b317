/*
 * Builds the client list for a search by filtering the cached clients with the criteria in
 * SearchClienteViewModel.StaticFilter. Init is async void and runs from the constructor, so the
 * constructor returns at the first await and Clients fills in afterwards. GotoDetail opens the
 * details page for a chosen id on the search navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using ElsaZa.Common;
using Xamarin.Forms;
using ElsaZa.ViewModels;
using ElsaZa.Views.SearchClient;
using System.Linq;
using ElsaZa.Models.Entry;
using ElsaZa.Configuration;
using ElsaZa.Models.Client;

namespace ElsaZa.ViewModels.SearchClient
{
    public class ClientListViewModel : BaseViewModel
    {
        public ObservableCollection<CustomerClient> Clients { get; } = new ObservableCollection<CustomerClient>();
        public ClientListViewModel()
        {
            Init();
        }

        public async void GotoDetail(long id)
        {
            var detail = new ClientDetailsPage();
            detail.ViewModel.SetClient(id);
            await NavigationHolder.Shared.SearchClientNavigation.PushAsync(detail);
        }

        public async void Init()
        {
            // The list is fetched from the server only when the cache is null, and only once. If
            // it is still null, Clients stays empty.
            var list = ClientsHolder.Shared.ListOfClients();
            if (list == null)
            {
                await ClientsHolder.Shared.SearchClients();
                list = ClientsHolder.Shared.ListOfClients();
                if (list == null)
                {
                    return;
                }
            }

            list = list.FindAll(it => {
                var IsStillTrue = true;
                // Each criterion is skipped when its filter value is null or empty. LevelId is
                // compared as a string against Category.
                IsStillTrue = IsStillTrue && (SearchClienteViewModel.StaticFilter.LevelId == null || it.Category == SearchClienteViewModel.StaticFilter.LevelId.ToString());
                IsStillTrue = IsStillTrue && (SearchClienteViewModel.StaticFilter.Status == null || it.Status == SearchClienteViewModel.StaticFilter.Status);
                if (!string.IsNullOrEmpty(SearchClienteViewModel.StaticFilter.Route))
                {
                    // The presale route (a single space when missing) is joined with no separator
                    // to the depart route. For example, "R1" and "D2" give "R1D2", and the filter
                    // "1D" matches. The check is case-sensitive after diacritics are removed.
                    String routeString = it.DynamicFields.Find(it2 => it2.Id == Configuration.Configuration.Instance.PresaleRoute)?.Value ?? " ";
                    routeString = routeString + it.DynamicFields.Find(it2 => it2.Id == Configuration.Configuration.Instance.DepartRoute)?.Value;
                    IsStillTrue = IsStillTrue && Common.Utilities.RemoveDiacritics(routeString).Contains(Common.Utilities.RemoveDiacritics(SearchClienteViewModel.StaticFilter.Route));
                }
                if (!string.IsNullOrEmpty(SearchClienteViewModel.StaticFilter.ClientName))
                {
                    // Every space-separated word must occur in the name or the surname. A double
                    // space yields an empty word, which matches any client.
                    var names = SearchClienteViewModel.StaticFilter.ClientName.Split(' ');
                    foreach (var name in names)
                    {
                        IsStillTrue = IsStillTrue && (Common.Utilities.RemoveDiacritics(it.Name).Contains(Common.Utilities.RemoveDiacritics(name))
                            || Common.Utilities.RemoveDiacritics(it.Surname).Contains(Common.Utilities.RemoveDiacritics(name)));
                    }
                }
                return IsStillTrue;
            });
            foreach (var it in list)
            {
                // Categories are requested once per client inside the loop. A Category with no
                // matching id leaves Level null.
                var level = await DynamicResources.CategoryResource.Instance.Categories();
                Clients.Add(
                    new CustomerClient()
                    {
                        Id = it.Id,
                        Name = it.Name + " " + it.Surname,
                        Level = level.Find(it2 => it2.Id.ToString() == it.Category)?.Name
                    }
                );
            }
        }
    }
}
