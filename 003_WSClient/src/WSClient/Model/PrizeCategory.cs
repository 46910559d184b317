/*
 * Prize category with an Int64 IdFather, an int Order, an image file name, and flags for Enabled
 * and OutstandingPrizeCategory. Flags starts null.
 */
using System;

namespace WSClient.Model
{
    public class PrizeCategory
    {
        public Int64 Id { get; set; }
        public string Description { get; set; }
        public Int64 IdFather { get; set; }
        public int Order { get; set; }
        public string ImageFile { get; set; }
        public PrizeCategoryFlag Flags { get; set; }
    }

    public class PrizeCategoryFlag
    {
        public bool Enabled { get; set; }
        public bool OutstandingPrizeCategory { get; set; }
    }
}
