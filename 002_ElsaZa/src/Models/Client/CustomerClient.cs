/*
 * Client summary that can be shown in a picker: GetSelectedId exposes its Id and GetDescription
 * its Name, while level, card, email, route and zone are plain data.
 */
using ElsaZa.Models.Entry;

namespace ElsaZa.Models.Client
{
    public class CustomerClient : IPickerObjectSelected
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Level { get; set; }

        public string Card { get; set; }
        public string Email { get; set; }
        public string Route { get; set; }
        public string Zone { get; set; }

        public long GetSelectedId()
        {
            return this.Id;
        }

        public string GetDescription()
        {
            return this.Name;
        }
    }
}
