/*
 * Plain data classes for a badge with its points, a winner flag, an enable flag and a category.
 * The category has its own name, campaign ID string and enable flag. They hold values only and
 * contain no logic.
 */
namespace WSClient.Model
{
    public class Badge
    {
        public long Id { set; get; }

        public string Name { set; get; }

        public double Points { set; get; }

        public double PointsStatus { set; get; }

        public bool WinByCustomer { set; get; }

        public BadgeFlags Flags { set; get; }

        public CategoryBadge CategoryBadge { set; get; }
    }

    public class BadgeFlags
    {
        public bool Enabled { set; get; }
    }

    public class CategoryBadge
    {
        public long Id { set; get; }

        public string Name { set; get; }

        public string CampaignID { set; get; }

        public CategoryBadgeFlag Flags { set; get; }
    }

    public class CategoryBadgeFlag
    {
        public bool Enabled { set; get; }
    }
}
