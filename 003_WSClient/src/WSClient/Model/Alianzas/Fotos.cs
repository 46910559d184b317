/*
 * Holds two FotoContainer groups, FR and FC, both null until set.
 */
namespace WSClient.Model.Alianzas
{
    public class Fotos
    {
        public Fotos() { }
        public FotoContainer FR { get; set; }
        public FotoContainer FC { get; set; }
    }
}
