/*
 * Plain data holder with an image, a description, a value and its maximum value.
 */
namespace ElsaZa.Models.Goals
{
    public class EvaluationDetail
    {
        public string Image { get; set; }
        public string Description { get; set; }
        public double Value { get; set; }
        public double MaxValue { get; set; }
    }
}
