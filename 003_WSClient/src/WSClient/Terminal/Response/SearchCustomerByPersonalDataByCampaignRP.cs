/*
 * Reply to a personal-data search within a campaign, with Pagination. Unlike the card searches,
 * CustomerList has no initializer and stays null until set.
 */
using System.Collections.Generic;
using bravovan.Model;

namespace WSClient.Terminal.Response
{
    public class SearchCustomerByPersonalDataByCampaignRP : bravovan.Response
    {
        public List<Model.CustomerTerminal> CustomerList { get; set; }

        public Pagination Pagination { get; set; }
        public SearchCustomerByPersonalDataByCampaignRP() : base(true)
        {

        }
    }
}
