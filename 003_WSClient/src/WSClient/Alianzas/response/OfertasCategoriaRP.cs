/*
 * Result type carrying an offers list container, CO_ListaOfertas, on top of Response.
 */
using bravovan;
using WSClient.Model.Alianzas;

namespace WSClient.Alianzas.response
{
    public class OfertasCategoriaRP : Response
    {
        public CO_ListaOfertasContainer CO_ListaOfertas { get; set; }

        public OfertasCategoriaRP() : base(true)
        {
        }
    }
}
