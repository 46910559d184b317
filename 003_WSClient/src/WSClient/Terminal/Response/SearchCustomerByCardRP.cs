/*
 * Reply to a customer search by card, with optional Pagination. CustomerList starts as an empty
 * list, so callers can iterate it without a null check.
 */
using System.Collections.Generic;
using bravovan.Model;

namespace WSClient.Terminal.Response
{
    public class SearchCustomerByCardRP : bravovan.Response
    {
        public Pagination Pagination { get; set; }
        public List<Model.CustomerTerminal> CustomerList { get; set; } = new List<Model.CustomerTerminal>();

        public SearchCustomerByCardRP() : base(true)
        {

        }
    }
}
