/*
 * Response holding a list of Catalog entries, null until assigned. The constructor only passes
 * true to bravovan.Response.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetCatalogsByCustomerRP:bravovan.Response
    {
        public List<Catalog> Catalogs { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        public GetCatalogsByCustomerRP():base(true)
        {

        }
    }
}
