/*
 * Category list reply, whose CategoryList GetCategoriesRQ fills from each category element.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.Terminal.Response
{
    public class GetCategoriesRP :bravovan.Response
    {
        public List<Category> CategoryList { get; set; }

        public GetCategoriesRP() : base(true) { }
    }
}
