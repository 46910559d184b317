/*
 * Reply holding a single CustomerTerminal record in Customer.
 */
using WSClient.Model;

namespace WSClient.Terminal.Response
{
    public class GetInfoRP : bravovan.Response
    {
        public CustomerTerminal Customer { get; set; }

        public GetInfoRP() : base(true){ }
    }
}
