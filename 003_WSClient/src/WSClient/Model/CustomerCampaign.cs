/*
 * Describes a campaign and its two nested groups of boolean switches, CampaignRights and
 * OperativeFlagsDTO. CustomerCampaign holds one of each through reference properties that start
 * out null, so code must set or null-check Rights and OperativeFlagsDTO before reading their
 * flags. None of the three classes contains logic.
 */
using System;

namespace WSClient.Model
{
    public class CustomerCampaign
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Plain ints with no range check; zero is both the default and a possible real value, so
        /// an unset count reads as 0.
        /// </summary>
        public int AmountLastMovements { get; set; }
        public string PointsTag { get; set; }
        public string CreditsTag { get; set; }
        public int AmountPrizes { get; set; }
        public int AmountDayNewsPrizes { get; set; }
        /// <summary>
        /// Not initialised here; a new CustomerCampaign has Rights and OperativeFlagsDTO equal to
        /// null until they are assigned.
        /// </summary>
        public CampaignRights Rights { get; set; }
        public OperativeFlagsDTO OperativeFlagsDTO { get; set; }
    }

    public class CampaignRights
    {
        public bool CanModifyContactInformation { get; set; }
        public bool CanModifyPassword { get; set; }
        public bool CanChargePointsWithQRProducts { get; set; }
        public bool CanChargePointsWithScratchoff { get; set; }
        public bool CanExchangePrizes { get; set; }
        public bool CanChargePointsWithVoucher { get; set; }
    }

    public class OperativeFlagsDTO
    {
        /// <summary>
        /// Flags keeps a raw string alongside the individual bool properties. The class does not
        /// parse one into the other, so they agree only if whoever fills the object makes them
        /// agree.
        /// </summary>
        public string Flags { get; set; }
        public bool useNameAsLoginInCustomersArea { get; set; }
        public bool UseCardAsLoginInCustomersArea { get; set; }
        public bool UseMailAsLoginInCustomersArea { get; set; }
        public bool UseIdentityCardAsLoginInCustomersArea { get; set; }
        public bool UseCustomerSearchByDNI { get; set; }
        public bool UseCustomerSearchByCard { get; set; }
        public bool UseCustomerSearchByBirthdate { get; set; }
        public bool UseCustomerSearchByCustomerID { get; set; }
        public bool UsePartialDeliverPrizes { get; set; }
        public bool UseCentralizedIssueCards { get; set; }
        public bool UseCustomerIDAsLoginInCustomersArea { get; set; }
        public bool ShowMinimumInfoinCustomerSearch { get; set; }
        public bool AskTicketInfoInSale { get; set; }
        public bool AskBirthdateInReplaceCard { get; set; }
        public bool AskDNIInReplaceCard { get; set; }
        public bool ShowNetMovements { get; set; }
        public bool UseManualAmountInsteadProducts { get; set; }
        public bool UseMultipleExchange { get; set; }
    }
}
