/*
 * Offer list with a name and an int SegmentoId. Its categories sit inside a
 * CategoryOfferContainer.
 */
namespace WSClient.Model.Alianzas
{
    public class CO_ListaOfertas
    {
        public CO_ListaOfertas() { }
        public CategoryOfferContainer Categorias { get; set; }
        public long SegmentoId { get; set; }
        public string Nombre { get; set; }
    }
}
