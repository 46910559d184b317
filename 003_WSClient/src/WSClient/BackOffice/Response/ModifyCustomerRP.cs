/*
 * Member-free response type that passes true to the base Response constructor.
 */
namespace WSClient.BackOffice.Response
{
    public class ModifyCustomerRP : bravovan.Response
    {
        public ModifyCustomerRP() : base(true)
        { }
    }
}
