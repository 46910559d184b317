/*
 * Data class for a customer's card summary: contact data, password, status, the points and credits
 * charged and used with their totals, and the category and campaign names. Points are doubles and
 * credits are ints, so credit values hold whole numbers only.
 */
using Newtonsoft.Json;

namespace WSClient.Model
{
    public class Card
    {
        public long CustomerID { set; get; }

        public string Name { set; get; }

        public string MobileContactData { set; get; }

        public string MailContactData { set; get; }

        public string Password { set; get; }

        public double PointsCharged { set; get; }

        public double PointsUsed { set; get; }

        public int CreditsCharged { set; get; }

        public int CreditsUsed { set; get; }

        public short Status { set; get; }

        public string UserName { set; get; }

        public string Surname { set; get; }

        public string GarrotorCode { set; get; }

        public string CardNumber { set; get; }

        public double TotalPoints { set; get; }

        public int TotalCredits { set; get; }

        public int Money4PointsCharged { set; get; }

        public string CategoryName { set; get; }

        public string CampaignName { set; get; }

        public long CampaignID { set; get; }
    }
}
