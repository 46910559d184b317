/*
 * Holds one filter choice for a picker, an integer Id with display text, and hands both back
 * through the IPickerObjectSelected accessors.
 */
using ElsaZa.Models.Entry;
using ElsaZa.Models.Goals;
using ElsaZa.ViewModels.Goals;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Goals
{
    #region [Models]
    public class UnforgivableFilterOption : IPickerObjectSelected
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string GetDescription()
        {
            return Description;
        }

        /// <summary>
        /// The int Id widens implicitly to long here, so any Id value is returned unchanged.
        /// </summary>
        public long GetSelectedId()
        {
            return Id;
        }
    }
    #endregion
}
