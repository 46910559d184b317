using System;
using System.Linq;
using ElsaZa.Common;
using ElsaZa.Models.Entry;
using ElsaZa.Models.Goals;

namespace ElsaZa.ViewModels.Goals
{
    /// <summary>
    /// The period picker of the Goals tab: a year (this one or the one before, as the twelve
    /// months back that My Points offers) and a month, starting at the period shown.
    /// </summary>
    public class PeriodModalViewModel : BaseViewModel
    {
        public PickerEntry Years { get; set; }
        public PickerEntry Months { get; set; }

        public PeriodModalViewModel(int year, int month)
        {
            Years = new PickerEntry { Label = "Año" };
            Months = new PickerEntry { Label = "Mes" };

            for (var y = DateTime.Now.Year; y >= DateTime.Now.Year - 1; y--)
            {
                Years.Options.Add(new DateOption { Id = y, Name = y.ToString() });
            }

            foreach (var name in Utilities.Months)
            {
                Months.Options.Add(new DateOption { Id = int.Parse(name.Key), Name = name.Value });
            }

            // A year or month outside the options leaves that picker empty.
            Years.Value = Years.Options.FirstOrDefault(it => it.GetSelectedId() == year);
            Months.Value = Months.Options.FirstOrDefault(it => it.GetSelectedId() == month);
        }
    }
}
