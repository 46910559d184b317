/*
 * Wraps the Establecimiento list in Items, which starts null.
 */
using System.Collections.Generic;

namespace WSClient.Model.Alianzas
{
    public class EstablecimientoContainer
    {
        public EstablecimientoContainer() { }
        public List<Establecimiento> Items { get; set; }
    }
}
