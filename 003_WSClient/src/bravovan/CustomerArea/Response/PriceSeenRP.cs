/*
 * Declares no members of its own and only constructs the base Response with true.
 */
namespace bravovan.CustomerArea.Response
{
    public class PriceSeenRP : bravovan.Response
    {
        public PriceSeenRP() : base(true)
        {
        }
    }
}
