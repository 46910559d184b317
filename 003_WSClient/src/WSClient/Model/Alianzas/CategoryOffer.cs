/*
 * Offer category with a name, an icon and an order. Its establishments come wrapped in the Items
 * list of an EstablecimientoContainer.
 */
namespace WSClient.Model.Alianzas
{
    public class CategoryOffer
    {
        public CategoryOffer() { }
        public long Id { get; set; }
        public string Nombre { get; set; }
        public string Icono { get; set; }
        public int Orden { get; set; }
        public EstablecimientoContainer Establecimiento { get; set; }
    }
}
