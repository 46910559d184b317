/*
 * Response that adds a settable SessionId string; constructs its base with true.
 */
using System;

namespace bravovan.BackOffice.Response
{
    public class SynchroRP : bravovan.Response
    {
        public String  SessionId  { get; set; }
        public SynchroRP() : base(true) { }
    }
}
