/*
 * Has no members of its own and passes true to the base Response constructor.
 */
namespace bravovan.CustomerArea.Response
{
    public class WishlistRP : bravovan.Response
    {
        public WishlistRP() : base(true)
        {
        }
    }
}
