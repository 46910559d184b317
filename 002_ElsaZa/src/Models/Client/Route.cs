/*
 * Picker item shown by its Name whose GetSelectedId always returns 1, so routes cannot be told
 * apart by id.
 */
using ElsaZa.Models.Entry;

namespace ElsaZa.Models.Client
{
    public class Route : IPickerObjectSelected
    {
        public string Name { get; set; }

        public string GetDescription()
        {
            return this.Name;
        }

        public long GetSelectedId()
        {
            return 1;
        }
    }
}
