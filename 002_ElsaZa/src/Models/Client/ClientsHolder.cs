/*
 * Downloads the current customer's lower-level customers page by page and caches the filtered
 * result in the MonkeyCache barrel for one hour, keyed by CustomerProfile.Instance.Id.
 * SearchClients must run before ListOfClients has data to return; ListOfClients returns null once
 * the entry is expired, and ClearCache removes the entry.
 */
using ElsaZa.Models.Profile;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MonkeyCache.FileStore;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;

namespace ElsaZa.Models.Client
{
    public class ClientsHolder
    {
        private ClientsHolder() {}

        private static ClientsHolder _shared = new ClientsHolder();
        private static string ClientKey = "ClIENTS_KEY";
        public static ClientsHolder Shared => _shared;

        /// <summary>
        /// Page size for each request, and also the step added to InitLimit after each page.
        /// </summary>
        private static int SHIFT = 300;


        public async Task SearchClients()
        {
            List<WSClient.Model.InferiorLevelCustomer> customers = new List<WSClient.Model.InferiorLevelCustomer>();
            var initLimit = 0;
            int max;
            do
            {
                GetMLMInfoRP response = await new GetMLMInfoRQ
                {
                    Session = await TokenResource.Instance.CustomerArea(),
                    Pagination = new bravovan.Model.Pagination
                    {
                        InitLimit = initLimit,
                        RowCount = SHIFT
                    }
                }.Send();
                // On any non-zero answer code the method returns without writing the cache, so
                // pages already gathered in this call are discarded and any earlier cached list
                // stays.
                if (response.AnswerCode != 0)
                {
                    return;
                }

                // RecordsTotal drives the loop: with 650 records, InitLimit goes 0, 300, 600, so
                // three requests are sent and the loop ends when it reaches 900.
                max = response.Pagination.RecordsTotal.Value;
                initLimit += SHIFT;

                // Only customers with Status 1 or 4 are kept.
                customers.AddRange(response.InferiorLevelCustomers.FindAll(it => it.Status == 1 || it.Status == 4));
            } while (initLimit < max);

            Barrel.Current.Add($"{ClientKey}-{CustomerProfile.Instance.Id}", customers, TimeSpan.FromHours(1));
        }

        public List<WSClient.Model.InferiorLevelCustomer> ListOfClients()
        {
            if (Barrel.Current.IsExpired($"{ClientKey}-{CustomerProfile.Instance.Id}"))
            {
                return null;
            }

            return Barrel.Current.Get<List<WSClient.Model.InferiorLevelCustomer>>($"{ClientKey}-{CustomerProfile.Instance.Id}");
        }

        public void ClearCache()
        {
            Barrel.Current.Empty($"{ClientKey}-{CustomerProfile.Instance.Id}");
        }

    }
}
