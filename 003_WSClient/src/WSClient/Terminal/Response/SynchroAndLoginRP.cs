/*
 * Terminal login reply; TokenResource caches its SessionID when the answer code is 0.
 */
using WSClient.Model;

namespace WSClient.Terminal.Response
{
    public class SynchroAndLoginRP : bravovan.Response
    {
        public string SessionID { get; set; }

        public Operator Operator { get; set; }

        public SynchroAndLoginRP() : base(true)
        {

        }
    }
}
