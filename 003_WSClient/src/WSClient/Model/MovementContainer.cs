/*
 * Holds movements and promotions as two separate lists that start empty, so callers can iterate
 * them without a null check.
 */
using System.Collections.Generic;

namespace WSClient.Model
{
    public class MovementContainer
    {
        public List<Movement> Movement { get; set; } = new List<Movement>();
        public List<MovementPromotion> Promotions { get; set; } = new List<MovementPromotion>();
    }
}
