/*
 * Holds the FotoDetalle list in Items, null until assigned.
 */
using System.Collections.Generic;

namespace WSClient.Model.Alianzas
{
    public class FotoContainer
    {
        public List<FotoDetalle> Items { get; set; }
        public FotoContainer() { }
    }
}
