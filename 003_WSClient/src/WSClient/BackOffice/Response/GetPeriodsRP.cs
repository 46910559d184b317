/*
 * Result holding a list of Period objects; passes true to the base Response constructor.
 */
using bravovan.Model;
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.BackOffice.Response
{
    public class GetPeriodsRP : bravovan.Response
    {
        public List<Period> Periods { get; set; }
        public GetPeriodsRP() : base(true)
        {}
    } 
}
