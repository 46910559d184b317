/*
 * Member-free response type that passes true to the base Response constructor.
 */
namespace WSClient.BackOffice.Response
{
    public class VerifyCodeByCustomerRP : bravovan.Response
    {
        public VerifyCodeByCustomerRP() : base(true)
        { }
    }
}
