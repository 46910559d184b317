/*
 * Response holding a list of VoucherList entries, each with nested prize catalogs. The list starts
 * null.
 */
using bravovan.Model;
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetVoucherCatalogListRP : bravovan.Response
    {
        public List<WSClient.Model.VoucherList> VoucherLists { get; set; }

        public GetVoucherCatalogListRP() : base(true) { }
    }
}
