/*
 * Result of the Alianzas Contacto call, adding nothing to the base Response.
 */
using bravovan;
using WSClient.Model.Alianzas;

namespace WSClient.Alianzas.response
{
    public class ContactoRP : Response
    {
        public ContactoRP() : base(true)
        {
        }
    }
}
