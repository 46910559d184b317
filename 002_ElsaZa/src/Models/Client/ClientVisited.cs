/*
 * Keeps a most-recently-visited list of up to ten clients per customer profile in the MonkeyCache
 * barrel, through one shared instance. Both methods build their key from the cache prefix and
 * CustomerProfile.Instance.Id, so each profile gets its own list and the profile must be set
 * before use. AddClient stores the list for fourteen days, and RecentClients returns an empty list
 * when nothing is stored.
 */
using ElsaZa.Models.Profile;
using System;
using System.Collections.Generic;
using System.Linq;
using MonkeyCache.FileStore;

namespace ElsaZa.Models.Client
{
    public class ClientVisited
    {
        

        private const short MAX = 10;
        private ClientVisited() { }

        private const String Cache = "CACHE_CLIENTS";

        public static ClientVisited Shared { get; } = new ClientVisited();


        public void AddClient(ClientDetail client)
        {
            List<ClientDetail> clients = new List<ClientDetail>();

            //Si en cache existe alguna lista
            if (Barrel.Current.Exists($"{Cache}-{CustomerProfile.Instance.Id}"))
            {
                clients = Barrel.Current.Get<List<ClientDetail>>($"{Cache}-{CustomerProfile.Instance.Id}");
            }
            // Se elimina el anterior objeto
            if (clients.Any(it => it.Id == client.Id))
            {
                var clientOld = clients.Where(it => it.Id == client.Id).First();
                clients.Remove(clientOld);
            }
            // Se agrega al final
            clients.Add(client);
            // Si tiene más de 10 elementos se elimina en index 0
            if(clients.Count > MAX)
            {
                // The oldest entry sits at index 0: with ten stored, a new client makes eleven and
                // index 0 is dropped; a revisited client was removed above, so it just moves to
                // the end and nothing is dropped.
                clients.RemoveAt(0);
            }

            // Save Cache
            Barrel.Current.Add($"{Cache}-{CustomerProfile.Instance.Id}", clients, TimeSpan.FromDays(14));
        }

        public List<ClientDetail> RecentClients() 
        {
            if (!Barrel.Current.Exists($"{Cache}-{CustomerProfile.Instance.Id}"))
            {
                return new List<ClientDetail>();
            }
            return Barrel.Current.Get<List<ClientDetail>>($"{Cache}-{CustomerProfile.Instance.Id}");
        }
    }
}
