/*
 * Establishment with an id, a name and a description. Its photos come through a Fotos object.
 */
namespace WSClient.Model.Alianzas
{
    public class Establecimiento
    {
        public Establecimiento() { }
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Fotos Fotos { get; set; }
    }
}
