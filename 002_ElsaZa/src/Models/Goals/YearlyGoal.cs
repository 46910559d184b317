/*
 * Plain data holder for a period's rating, approval, order and score; Period joins Month and Year
 * with one space.
 */
namespace ElsaZa.Models.Goals
{
    public class YearlyGoal
    {

        public string Period
        {
            get
            {
                return $"{Month} {Year}";
            }
        }

        public string Month { get; set; }
        public string Year { get; set; }
        public double Raiting { get; set; }
        public bool Aproved { get; set; }
        public int Order { get; set; }
        public double Score { get; set; }
    }
}
