/*
 * A client status as a picker option: its short Id is widened to long for selection, and Name is
 * shown.
 */
using ElsaZa.Models.Entry;

namespace ElsaZa.Models.Client
{
    public class ClientStatus : IPickerObjectSelected
    {
        public short Id { get;  set; }
        public string Name { get; set; }

        public string GetDescription()
        {
            return this.Name;
        }

        public long GetSelectedId()
        {
            return this.Id;
        }
    }
}
