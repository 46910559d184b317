/*
 * Response holding a list of Poll, each with its questions and choices, plus a Pagination. Both
 * start null.
 */
using bravovan.Model;
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetPollsByCustomerRP : bravovan.Response
    {
        public List<Poll> Polls { get; set; }
        public Pagination Pagination { get; set; }

        public GetPollsByCustomerRP() : base(true) { }
    }
}
