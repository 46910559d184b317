/*
 * Picker item for a date choice, exposing its int Id as the selected id and its Name as the
 * description.
 */
using ElsaZa.Models.Entry;

namespace ElsaZa.Models.Goals
{
    public class DateOption : IPickerObjectSelected
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public string GetDescription()
        {
            return Name;
        }

        public long GetSelectedId()
        {
            return Id;
        }
    }
}
