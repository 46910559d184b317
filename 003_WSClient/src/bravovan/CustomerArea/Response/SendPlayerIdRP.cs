/*
 * Adds no members and only constructs the base Response with true.
 */
namespace bravovan.CustomerArea.Response
{
    public class SendPlayerIdRP : bravovan.Response
    {
        public SendPlayerIdRP() : base(true)
        {
        }
    }
}
