/*
 * Describes one field with a title, a type, an order and a mapping. Requerido and Visible are ints
 * rather than bools, and ValorPosible holds a single pair of string id and value rather than a
 * list.
 */
namespace WSClient.Model.Alianzas
{
    public class CamposFijo
    {
        public CamposFijo() { }
        public long Id { get; set; }
        public string Titulo { get; set; }
        public int TipoCampo { get; set; }
        public string Almacenado { get; set; }
        public int Requerido { get; set; }
        public int Visible { get; set; }
        public int Orden { get; set; }
        public string Mapeo { get; set; }
        public ValorPosible ValorPosible { get; set; }
    }
    public class ValorPosible
    {
        public string IdValor { get; set; }
        public string ValorInt { get; set; }
    }
}
