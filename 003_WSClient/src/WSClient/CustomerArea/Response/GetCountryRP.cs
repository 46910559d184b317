/*
 * Response holding a page of WSClient.Model.Country entries plus the bravovan Pagination for it.
 * Both start null.
 */
using bravovan.Model;
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetCountryRP:bravovan.Response
    {
        public List<WSClient.Model.Country> Countries { get; set; }
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public GetCountryRP() : base(true) { }
    }
}
