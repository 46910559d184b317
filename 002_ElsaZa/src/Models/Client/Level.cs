/*
 * Picker item for a level, identified to the picker by its Id and shown by its Name.
 */
using ElsaZa.Models.Entry;

namespace ElsaZa.Models.Client
{
    public class Level : IPickerObjectSelected
    {
        public long Id { get; set; }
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
