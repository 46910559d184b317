/*
 * Data class holding a campaign's identifiers, text fields, tags and counts.
 */
using Newtonsoft.Json;

namespace WSClient.Model
{
    public class Campaign
    {
        public long Id { set; get; }

        public int Code { set; get; }

        public string Name { set; get; }

        public string Description { set; get; }

        public string DirLogo { set; get; }

        public string PathImageAbsolute { set; get; }

        public string PointsTag { set; get; }

        public string CreditsTag { set; get; }

        public int AmountLastMovement { set; get; }

        public int AmountDaysExpiration { set; get; }

        public int AmountPrizes { set; get; }

        /// <summary>
        /// Newtonsoft.Json skips this public field, so it is neither written nor filled when a
        /// Campaign is serialized or deserialized.
        /// </summary>
        [JsonIgnore]
        public CompleteCustomerFields CompleteCustomerFields;
    }
}
