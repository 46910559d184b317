/*
 * Plain data holder for a goal with a name, a Xamarin.Forms color, amount, points, and Percentaje
 * and Equivalent values.
 */
using Xamarin.Forms;

namespace ElsaZa.Models.Goals
{
    public class GoalToComplete
    {
        public string Name { get; set; }
        public Color Color { get; set; }
        public double Amount { get; set; }
        public double Points { get; set; }
        public double Percentaje { get; set; }
        public float Equivalent { get; set; }
    }
}
