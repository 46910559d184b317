/*
 * Data for a modal message: a flag for whether to show it, a title, a description and a list of
 * image strings that starts empty rather than null.
 */
using System.Collections.Generic;

namespace ElsaZa.Models.Benefit
{
    public class ModalMessageInfo
    {
        public bool ShowModal { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public List<string> Images { get; set; } = new List<string>();
    }
}
