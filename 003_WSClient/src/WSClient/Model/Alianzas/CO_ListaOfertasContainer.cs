/*
 * Wraps a single CO_ListaOfertas in Item, the outer level of the offer tree.
 */
namespace WSClient.Model.Alianzas
{
    public class CO_ListaOfertasContainer
    {
        public CO_ListaOfertasContainer() { }
        public CO_ListaOfertas Item { get; set; }
    }
}
