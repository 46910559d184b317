using System;

namespace ElsaZa.Models.Movements
{
    /// <summary>
    /// One movement of the customer's points as the account's transactions list shows it.
    /// </summary>
    public class Movement
    {
        public int PointCharge { get; set; }
        public int DischargedPoints { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
    }
}
