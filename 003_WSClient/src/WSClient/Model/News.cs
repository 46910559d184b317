/*
 * News item with text, an image and seen state. The three DateTime values are non-nullable, so an
 * unset date reads as DateTime.MinValue rather than null.
 */
using System;

namespace WSClient.Model
{
    public class News
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string SummaryText { get; set; }
        public string FullText { get; set; }
        public string Image { get; set; }
        public DateTime IssuedDate { get; set; }
        public DateTime ViewDate { get; set; }
        public DateTime ExpireDate { get; set; }
        public bool Seen { get; set; }
        public Int32 SeenCount { get; set; }
    }
}
