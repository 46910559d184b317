/*
 * Drives the client search screen: a name autocomplete, pickers for route, level and client
 * status, and a list of recently visited clients. Init fetches clients when none are cached and
 * builds the options from them once per loaded list. Search copies the choices into the static
 * StaticFilter and then pushes the client list page. GotoDetail opens one client's details by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using bravovan.CustomerArea.Request;
using bravovan.CustomerArea.Response;
using ElsaZa.Common;
using ElsaZa.Configuration;
using ElsaZa.Extensions;
using ElsaZa.Models.Client;
using ElsaZa.Models.Entry;
using ElsaZa.Views.SearchClient;
using Newtonsoft.Json.Linq;
using WSClient;
using WSClient.Model;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElsaZa.ViewModels
{
    public class SearchClienteViewModel : BaseViewModel
    {
        public RangeObservableCollection<ClientDetail> LastSearches { get; } = new RangeObservableCollection<ClientDetail>();

        /// <summary>
        /// Because it is static, every instance shares it and it keeps the last Search's values.
        /// </summary>
        public static Filter StaticFilter { get; } = new Filter();

        public AutocompleteEntry SelectDeveloper { get; set; }
        public PickerEntry SelectRoute { get; set; }
        public PickerEntry SelectLevel { get; set; }
        public PickerEntry SelectClientStatus { get; set; }


        public ICommand SearchCommand { get; }
        public ICommand ClearFilterCommand { get; }

        public SearchClienteViewModel()
        {
            SelectDeveloper = new AutocompleteEntry()
            {
                Label = "Nombre de cliente"
            };
            SelectRoute = new PickerEntry()
            {
                Label = "Seleccionar Ruta",
                Required = false
            };
            SelectLevel = new PickerEntry()
            {
                Label = "Seleccionar Nivel",
                Required = false
            };
            SelectClientStatus = new PickerEntry()
            {
                Label = "Seleccionar Estatus de Cliente",
                Required = false
            };

            SearchCommand = new Command(Search);
            ClearFilterCommand = new Command(ClearFilter);
        }

        /// <summary>
        /// This clears only the on-screen selections; StaticFilter keeps its values until the next
        /// Search.
        /// </summary>
        public void ClearFilter()
        {
            IsBusy = true;
            SelectDeveloper.Value = null;
            SelectRoute.Value = null;
            SelectLevel.Value = null;
            SelectClientStatus.Value = null;
            IsBusy = false;
        }

        public async void Search()
        {
            IsBusy = true;
            // The name is the entry's raw value, not a client id, and the route is passed as its
            // text, while level and status carry ids. An unset picker gives null.
            StaticFilter.ClientName = SelectDeveloper.Value;
            StaticFilter.Route = SelectRoute.Value?.GetDescription();
            StaticFilter.LevelId = SelectLevel.Value?.GetSelectedId();
            StaticFilter.Status = SelectClientStatus.Value?.GetSelectedId();
            await NavigationHolder.Shared.SearchClientNavigation.PushAsync(new ClientListPage());
            IsBusy = false;
        }

        public async void Init()
        {
            IsBusy = true;
            // A null list means clients were never loaded. After a fresh fetch, the level, route
            // and name options and the recent list are cleared so they are rebuilt from the new
            // data.
            if (ClientsHolder.Shared.ListOfClients() == null)
            {
                await ClientsHolder.Shared.SearchClients();
                // If the fetch still yields null, Init stops with nothing rebuilt.
                if (ClientsHolder.Shared.ListOfClients() == null)
                {
                    IsBusy = false;
                    return;
                }
                SelectLevel.Options.Clear();
                SelectRoute.Options.Clear();
                SelectDeveloper.Options.Clear();
                LastSearches.Clear();
            }

            // Filled name options mean the lists were already built for the current clients, so
            // repeated calls return here without adding duplicates.
            if (SelectDeveloper.Options.Count > 0)
            {
                IsBusy = false;
                return;
            }
            //Last searches
            LastSearches.AddRange(Enumerable.Reverse(ClientVisited.Shared.RecentClients()));

            //Filters
            List<IPickerObjectSelected> options = new List<IPickerObjectSelected>();
            foreach (var context in ClientsHolder.Shared.ListOfClients())
            {
                // Each client becomes a name option labelled with name plus surname and keyed by
                // its id.
                options.Add(new CustomerClient() { Id = context.Id, Name = context.Name + " " + context.Surname });

                // Routes come from two dynamic fields whose ids are set in configuration; a
                // missing field or an empty value is skipped.
                var route = context.DynamicFields.Find(it2 => it2.Id == Configuration.Configuration.Instance.PresaleRoute)?.Value ?? "";
                // Duplicates are dropped by description: if one client has R1 and R2 and another
                // only R1, the picker gets R1 then R2.
                if (!string.IsNullOrEmpty(route) && !SelectRoute.Options.Any(it => it.GetDescription() == route))
                {
                    SelectRoute.Options.Add(new Route() { Name = route });
                }
                var route2 = context.DynamicFields.Find(it2 => it2.Id == Configuration.Configuration.Instance.DepartRoute)?.Value ?? "";
                if (!string.IsNullOrEmpty(route2) && !SelectRoute.Options.Any(it => it.GetDescription() == route2))
                {
                    SelectRoute.Options.Add(new Route() { Name = route2 });
                }
            }
            // Assigned once, with every client: the name field reads the list when it is set.
            SelectDeveloper.Options = options;

            // The four levels are fixed, with ids from configuration, and are not derived from the
            // clients.
            SelectLevel.Options.Add(new Level() { Id = Configuration.Configuration.Instance.ActiveCategoryId, Name = "Activo" });
            SelectLevel.Options.Add(new Level() { Id = Configuration.Configuration.Instance.DynamicCategoryId, Name = "Dinámico" });
            SelectLevel.Options.Add(new Level() { Id = Configuration.Configuration.Instance.ExpertCategoryId, Name = "Experto" });
            SelectLevel.Options.Add(new Level() { Id = Configuration.Configuration.Instance.ProfessionalCategoryId, Name = "Profesional" });
            IsBusy = false;

            // The status ids are 1 for active and 0 for inactive; Search places the chosen id in
            // StaticFilter.Status.
            SelectClientStatus.Options.Add(new ClientStatus() { Id = 1, Name = "Activo" });
            SelectClientStatus.Options.Add(new ClientStatus() { Id = 0, Name = "Inactivo" });
        }

        /// <summary>
        /// Holds the search criteria; a null member means that criterion was left unset.
        /// </summary>
        public class Filter
        {
            public long? LevelId { get; set; }
            public string ClientName { get; set; }
            public string Route { get; set; }
            public long? Status { get; set; }
        }

        public async void GotoDetail(long id)
        {
            var page = new ClientDetailsPage();
            // The client id is set on the new page's view model before the push, so the page has
            // its client when shown.
            page.ViewModel.SetClient(id);
            await NavigationHolder.Shared.SearchClientNavigation.PushAsync(page);
        }
    }
}
