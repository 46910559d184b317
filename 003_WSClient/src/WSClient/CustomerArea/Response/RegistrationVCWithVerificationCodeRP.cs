/*
 * Response with no fields of its own; it only passes true to the base.
 */
namespace WSClient.CustomerArea.Response
{
    public class RegistrationVCWithVerificationCodeRP : bravovan.Response
    {
        public RegistrationVCWithVerificationCodeRP() : base(true) { }
    }
}
