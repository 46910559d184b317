/*
 * Plain data holder for a transaction's category, points, amount and date.
 */
using System;

namespace ElsaZa.Models.Goals
{
    public class Transaction
    {
        public string CategoryName {get; set;}
        public double Points { get; set; }
        public double Amount { get; set; }
        public DateTime Date { get; set; }
    }
}
