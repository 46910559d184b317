/*
 * Response to generating a recovery code; adds no members of its own.
 */
using bravovan;
using bravovan.Model;
namespace bravovan.CustomerArea.Response
{
    public class GenerateRecoveryCodeRP : bravovan.Response
    {
        public GenerateRecoveryCodeRP() : base(true)
        {
        }
    }
}
