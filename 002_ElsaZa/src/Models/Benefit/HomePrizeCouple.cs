/*
 * Groups two PrizeCouple values, Prize1 and Prize2, into one object.
 */
namespace ElsaZa.Models.Benefit
{
    public class HomePrizeCouple
    {
        public PrizeCouple Prize1 { get; set; }
        public PrizeCouple Prize2 { get; set; }
    }
}
