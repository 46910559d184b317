/*
 * Result type that adds nothing to the base Response.
 */
using bravovan;
using WSClient.Model.Alianzas;

namespace WSClient.Alianzas.response
{
    public class ProcesaDatosRP : Response
    {
        public ProcesaDatosRP() : base(true)
        {
        }
    }
}
