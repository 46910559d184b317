/*
 * Reply to a customer search by identity card, with optional Pagination. CustomerList starts as an
 * empty list, so it can be iterated without a null check.
 */
using System.Collections.Generic;
using bravovan.Model;

namespace WSClient.Terminal.Response
{
    public class SearchCustomerByIdentityCardRP : bravovan.Response
    {
        public Pagination Pagination { get; set; }
        public List<Model.CustomerTerminal> CustomerList { get; set; } = new List<Model.CustomerTerminal>();

        public SearchCustomerByIdentityCardRP() : base(true)
        {

        }
    }
}
