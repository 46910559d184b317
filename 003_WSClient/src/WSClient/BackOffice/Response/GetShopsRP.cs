/*
 * Result holding a list of Shop objects; passes true to the base Response constructor.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.BackOffice.Response
{
    public class GetShopsRP : bravovan.Response
    {
        public List<Shop> Shops { get; set; }
        public GetShopsRP() : base(true)
        {}
    } 
}
