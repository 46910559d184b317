/*
 * Bundles a campaign id, a category id, an optional shop id and the personal details for a
 * customer registration; PersonalInfo stays null until assigned.
 */
namespace WSClient.Model
{
    public class CustomerRegistrationVC
    {
        public CustomerRegistrationVC()
        {

        }
        public long CampaignId { get; set; }
        public long CategoryId { get; set; }
        public long? RegistrationShopId { get; set; }
        public CustomerPersonalInfo PersonalInfo { get; set; }
    }
}
