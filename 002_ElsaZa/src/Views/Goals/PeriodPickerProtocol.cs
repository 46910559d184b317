using System.Threading.Tasks;

namespace ElsaZa.Views.Goals
{
    /// <summary>
    /// The page that opened PeriodModalPage: it applies the period chosen there (year, month with
    /// two digits, the back office's period id) before the modal closes.
    /// </summary>
    public interface PeriodPickerProtocol
    {
        Task ApplyPeriod(string year, string month, string periodId);
    }
}
