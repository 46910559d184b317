/*
 * Response holding a list of shops; Shop is qualified with global:: to pick the WSClient.Model
 * type.
 */
using bravovan;
using bravovan.Model;
using WSClient.Model;
using System.Collections.Generic;
namespace bravovan.CustomerArea.Response
{
    public class GetShopsRP : bravovan.Response
    {
        public List<global::WSClient.Model.Shop> Shops { get; set; }

        public GetShopsRP() : base(true)
        {
        }
    }
}
