using System.Collections.Generic;

namespace ElsaZa.Models.Movements
{
    /// <summary>
    /// One self-evaluation of the tracking and goals areas: the concept code the movements carry
    /// it under (or, for a group, the codes and their weights), its icon, title and value.
    /// </summary>
    public class Evaluation
    {
        public string Code { get; set; }
        public string Icon { get; set; }
        public string Title { get; set; }
        public double Value { get; set; }
        public bool Group { get; set; }
        public Dictionary<string, double> Codes { get; set; }
    }
}
