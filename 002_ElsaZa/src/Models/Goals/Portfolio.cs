/*
 * Plain data holder with a group name, status, bought flag and an observable image list that
 * starts empty.
 */
using ElsaZa.Extensions;

namespace ElsaZa.Models.Goals
{
    public class Portfolio
    {
        public string GroupName { get; set; }
        public string Status { get; set; }
        public bool Bought { get; set; }
        public RangeObservableCollection<string> Images { get; set; } = new RangeObservableCollection<string>();
    }
}
