/*
 * Reply to a personal-data search, with Pagination. CustomerList has no initializer and stays null
 * until something assigns it.
 */
using System.Collections.Generic;
using bravovan.Model;

namespace WSClient.Terminal.Response
{
    public class SearchCustomerByPersonalDataRP : bravovan.Response
    {
        public List<Model.CustomerTerminal> CustomerList { get; set; }

        public Pagination Pagination { get; set; }

        public SearchCustomerByPersonalDataRP() : base(true)
        {

        }
    }
}
