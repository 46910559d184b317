/*
 * Static lookup from category name to a float factor; keys match exactly and case-sensitively, so
 * only these three names are found.
 */
using System.Collections.Generic;

namespace ElsaZa.Models.Goals
{
    public class ProductPointsEquivalent
    {
        public static Dictionary<string, float> Equivalent = new Dictionary<string, float> {
            {"Refrescos", 0.5f },
            {"Hidratación", 1 },
            {"Nutrición", 1.5f }
        };
    }
}
