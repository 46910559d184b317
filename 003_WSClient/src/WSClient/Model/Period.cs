/*
 * Period record with the cycle and period number as strings, a start date and two more dates,
 * Spurring1 and Spurring2, plus a string ForeignId and a long ZoneId.
 */
using System;

namespace WSClient.Model
{
    public class Period
    {
        public Int64 PeriodId { get; set; }
        public String Cicle { get; set; }
        public String PeriodNbr { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime Spurring1 { get; set; }
        public DateTime Spurring2 { get; set; }
        public String ForeignId { get; set; }
        public long ZoneId { get; set; }
    }
}
