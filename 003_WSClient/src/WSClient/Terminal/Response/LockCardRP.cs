/*
 * Card lock reply that adds nothing to the base Response fields.
 */
namespace WSClient.Terminal.Response
{
    public class LockCardRP: bravovan.Response
    {
        public LockCardRP() : base(true)
        {

        }
    }
}
