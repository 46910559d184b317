/*
 * Response to a password change made by recovery; adds no members.
 */
using bravovan;
using bravovan.Model;


namespace bravovan.CustomerArea.Response
{
    public class ChangePasswordByRecoveryRP : bravovan.Response
    {
        public ChangePasswordByRecoveryRP() : base(true)
        {
        }
    }
}
