/*
 * Result holding one Operator; passes true to the base Response constructor.
 */
using WSClient.Model;

namespace WSClient.BackOffice.Response
{
    public class LoginRP : bravovan.Response
    {
        public Operator Operator { get; set; }

        public LoginRP() : base(true)
        {}
    } 
}
