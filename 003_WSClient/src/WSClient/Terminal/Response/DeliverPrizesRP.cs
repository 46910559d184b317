/*
 * Prize delivery reply that adds nothing beyond the base Response fields.
 */
namespace WSClient.Terminal.Response
{
    public class DeliverPrizesRP : bravovan.Response
    {
        public DeliverPrizesRP() : base(true)
        {

        }
    }
}
