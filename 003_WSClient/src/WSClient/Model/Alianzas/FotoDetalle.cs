/*
 * One photo entry: a URL string and an int Orden.
 */
namespace WSClient.Model.Alianzas
{
    public class FotoDetalle
    {
        public string URL { get; set; }
        public int Orden { get; set; }
        public FotoDetalle() { }
    }
}
