/*
 * Builds the detail shown for one client. SetClient looks up the id in ClientsHolder's cached
 * list, loading that list first when there is none. It then maps the raw client and its dynamic
 * fields into a ClientDetail, taking the level name and icon from the category, and hands the
 * result to ClientVisited. Client holds the result for binding, and an unknown id leaves it
 * unchanged.
 */
using System.Collections.Generic;
using ElsaZa.DynamicResources;
using ElsaZa.Models.Client;

namespace ElsaZa.ViewModels.SearchClient
{
    /// <summary>
    /// One client of the super user, taken from the cached client list. Opening a client records
    /// the visit, so it shows among the search page's recent clients.
    /// </summary>
    public class ClientDetailsViewModel : BaseViewModel
    {
        private ClientDetail _client = new ClientDetail();
        public ClientDetail Client
        {
            get => _client;
            set => SetProperty(ref _client, value);
        }

        /// <summary>
        /// This is async void, so callers cannot await it and IsBusy is the only sign that the
        /// lookup has ended; both exits reset it.
        /// </summary>
        public async void SetClient(long id)
        {
            IsBusy = true;
            var list = ClientsHolder.Shared.ListOfClients();
            // A null list means nothing is cached yet, so the search fills the holder and the list
            // is read again; if it is still null, the ?. below yields no client.
            if (list == null)
            {
                await ClientsHolder.Shared.SearchClients();
                list = ClientsHolder.Shared.ListOfClients();
            }

            var client = list?.Find(it => it.Id == id);
            if (client == null)
            {
                IsBusy = false;
                return;
            }

            var config = Configuration.Configuration.Instance;
            // A missing field, or one with a null value, becomes a single space, so Route is three
            // spaces when both route fields are absent.
            string Field(long fieldId) => client.DynamicFields.Find(it => it.Id == fieldId)?.Value ?? " ";
            var levelImages = new Dictionary<string, string>
            {
                { config.ActiveCategoryId.ToString(), "ico_nivel_activo" },
                { config.DynamicCategoryId.ToString(), "ico_nivel_dinamico" },
                { config.ExpertCategoryId.ToString(), "ico_nivel_experto" },
                { config.ProfessionalCategoryId.ToString(), "ico_nivel_profesional" }
            };
            var levels = await CategoryResource.Instance.Categories();

            // A category equal to ExpertCategoryId's text gets ico_nivel_experto. A null category
            // is looked up as an empty string and, like any unknown one, gets " ". Status 1 reads
            // Activo and any other value reads Inactivo.
            Client = new ClientDetail
            {
                Id = client.Id,
                Level = levels.Find(it => it.Id.ToString() == client.Category)?.Name ?? " ",
                LevelImage = levelImages.TryGetValue(client.Category ?? "", out var image) ? image : " ",
                Name = client.Name + " " + client.Surname,
                Card = client.Card,
                Region = Field(config.RegionID),
                Territory = Field(config.TerrytoryID),
                SubTerritory = Field(config.SubTerrytoryID),
                CEDI = Field(config.CEDIID),
                Route = Field(config.PresaleRoute) + " " + Field(config.DepartRoute),
                JoinDate = client.ActivationDate?.ToString("dd/MM/yyyy") ?? " ",
                Address = client.Address + " " + client.AddressNumber,
                Mobile = client.MobileContactData,
                Email = client.MailContactData,
                Status = new ClientStatus { Id = client.Status, Name = client.Status == 1 ? "Activo" : "Inactivo" }
            };
            // This is recorded only after Client is set, so the visit stores the built detail
            // rather than the raw client.
            ClientVisited.Shared.AddClient(Client);
            IsBusy = false;
        }
    }
}
