/*
 * Has no members of its own and passes true to the base Response constructor.
 */
namespace bravovan.CustomerArea.Response
{
    public class ReSendRecoveryCodeToEmailRP : bravovan.Response
    {
        public ReSendRecoveryCodeToEmailRP() : base(true)
        {
        }
    }
}
