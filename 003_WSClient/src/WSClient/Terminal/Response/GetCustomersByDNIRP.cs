/*
 * Reply holding a list of CustomerTerminal records; the list is null until something assigns it.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.Terminal.Response
{
    public class GetCustomersByDNIRP : bravovan.Response
    {
        public List<CustomerTerminal> CustomerList { get; set; }

        public GetCustomersByDNIRP() : base(true) { }
    }
}
