/*
 * Response holding a list of News items, set through its public property, built with base(true).
 */
using bravovan;
using System.Collections.Generic;
using WSClient.Model;
namespace bravovan.CustomerArea.Response
{
    public class GetNewsRP : bravovan.Response
    {
        public List<News> News { get;  set; }

        public GetNewsRP() : base(true)
        {
        }
    }
}
