/*
 * Response holding a list of Model.Badge entries, null until assigned.
 */
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetBadgesRP : bravovan.Response
    {
        public List<Model.Badge> Badges { get; set; }

        public GetBadgesRP() : base(true) { }
    }
}
