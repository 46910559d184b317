/*
 * Models a customer record as a tree of plain objects. CustomerTerminal holds identifiers and
 * totals and points to CustomerBalanceTerminal, CustomerPersonalInfo and CustomerAreaFlags;
 * CustomerPersonalInfo in turn holds a PersonalInfoPrivacy and lists of PersonalInfoInterestArea
 * and PersonalInfoDynamicField. DynamicField, Flags, Option and Type describe a configurable
 * field, and PersonalInfoDynamicField pairs an Id with a string Value. No class computes anything,
 * so every total and balance is stored as given. Nested objects are null until set; the exception
 * is the two lists in CustomerPersonalInfo, which start empty.
 */
using System.Collections.Generic;

namespace WSClient.Model
{
    public class CustomerTerminal 
    {
        public long Id { get; set; }
        public long CampaignId { get; set; }
        public string Card { get; set; }
        public short Status { get; set; }
        public string FidelyCode { get; set; }
        public string GarrotorCode { get; set; }
        public long ParentCustomerId { get; set; }
        public long MlmCustomerId { get; set; }
        public string MlmCustomerCard { get; set; }
        public int TotalMlmChildren { get; set; }
        public long Registration_shop_id { get; set; }
        public long Registration_net_id { get; set; }
        public long Registration_shop_foreign_id { get; set; }
        public long Registration_net_foreign_id { get; set; }
        public long ZoneId { get; set; }
        public long ZoneForeignId { get; set; }
        public int Customer_area_status { get; set; }
        public int TotalExchangedPrizes { get; set; }
        /// <summary>
        /// IssuedDate is kept as a string rather than a DateTime, so no parsing or format check
        /// happens here. Code that compares issue dates must parse the string first.
        /// </summary>
        public string IssuedDate { get; set; }
        /// <summary>
        /// These two repeat properties of the same name in CustomerPersonalInfo, and this class
        /// does not keep the two copies in sync.
        /// </summary>
        public string FaxContactData { get; set; }
        public string TelephoneContactData { get; set; }
        public double TotalMoneyInSale { get; set; }
        public double PaidMoneyInSale { get; set; }
        public double TotalManualDischargedPoints { get; set; }
        public double TotalDischargedPointsInSale { get; set; }
        public double TotalDischargedPointsInExchanged { get; set; }
        public double TotalDischargedPointsInTransfer { get; set; }
        public double PointsToExpire { get; set; }
        public double ExpiredPoints { get; set; }
        /// <summary>
        /// BalanceData, PersonalInfo and CustomerAreaFlags are not initialised, so each is null on
        /// a new instance.
        /// </summary>
        public CustomerBalanceTerminal BalanceData { get; set; }
        public CustomerPersonalInfo PersonalInfo { get; set; }
        public CustomerAreaFlags CustomerAreaFlags { get; set; }
    }

    public class CustomerBalanceTerminal 
    {
        public long Category { get; set; }
        public short Status { get; set; }
        public short CardType { get; set; }
        public double PointsCharged { get; set; }
        public double PointsUsed { get; set; }
        public double CreditsCharged { get; set; }
        public double CreditsUsed { get; set; }
        public double CreditsGiftCharged { get; set; }
        public double CreditsGiftUsed { get; set; }
        public double RechargesCard { get; set; }
        public short UsesCard { get; set; }
        /// <summary>
        /// Balances are stored next to the charged and used totals, not derived from them. For
        /// example, PointsCharged 100 and PointsUsed 30 leave Balance_points at whatever was set, 0
        /// by default, rather than 70.
        /// </summary>
        public double Balance_points { get; set; }
        public double Balance_credits { get; set; }
        public double Balance_gift_credits { get; set; }
        public double Total_money_in_sale { get; set; }
        public double Paid_money_in_sale { get; set; }
        public int PointsChargedCount { get; set; }
        public int PointsUsedCount { get; set; }
        public int creditsUsedCount { get; set; }
        public int creditsGiftUsedCount { get; set; }
        public double PointsToExpire { get; set; }
        public double ExpiredPoints { get; set; }
        public double PointsToMoney { get; set; }
    }

    public class CustomerPersonalInfo
    {
        public int? ForeignId { get; set; }
        public string IdentityCard { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// System is written out because this file imports only System.Collections.Generic. Being
        /// nullable, the property keeps null distinct from any real date, including DateTime's
        /// default.
        /// </summary>
        public System.DateTime? Birthdate { get; set; }
        public string Notes { get; set; }
        public string UserName { get; set; }
        public PersonalInfoPrivacy Privacy { get; set; }
        public string MailContactData { get; set; }
        public string MobileContactData { get; set; }
        public string TelephoneContactData { get; set; }
        public string FaxContactData { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string AddressPrefix { get; set; }
        public string Zip { get; set; }
        public long? Country { get; set; }
        public long? GeoLevel1 { get; set; }
        public long? GeoLevel2 { get; set; }
        public long? GeoLevel3 { get; set; }
        public long? GeoLevel4 { get; set; }
        public long? GeoLevel5 { get; set; }
        public string FacebookId { get; set; }
        public string TwitterId { get; set; }
        public string InstagramId { get; set; }
        public string YoutubeId { get; set; }
        public string AccountNumber { get; set; }
        public string FrequentFlyerNumber { get; set; }
        /// <summary>
        /// Initialised to an empty list so callers can Add without a null check; the public setter
        /// can still replace the list with null.
        /// </summary>
        public List<PersonalInfoInterestArea> InterestArea { get; set; } = new List<PersonalInfoInterestArea>();
        public List<PersonalInfoDynamicField> DynamicFieldList { get; set; } = new List<PersonalInfoDynamicField>();

    }

    public class PersonalInfoPrivacy
    {
        /// <summary>
        /// Every privacy value is nullable, so null stays distinct from false or from a real date.
        /// Flags is a separate short and is not derived from the bools.
        /// </summary>
        public short? Flags { get; set; }
        public bool? UsedForPromotions { get; set; }
        public bool? UsedForStatistics { get; set; }
        public bool? UsedByOthers { get; set; }
        public bool? CanGetCurrentLocation { get; set; }
        public bool? CanComunicaVerification { get; set; }
        public System.DateTime? ExpDateUsedProm { get; set; }
        public System.DateTime? ExpDateUsedStatis { get; set; }
        public System.DateTime? ExpDateUsedOthers { get; set; }
        public System.DateTime? ExpDateUsedGen { get; set; }
    }

    public class PersonalInfoInterestArea
    {
        public long Id { get; set; }
        public bool Active { get; set; }
    }

    public class PersonalInfoDynamicField
    {
        public long Id { get; set; }
        public string Value { get; set; }
    }

    public class CustomerAreaFlags 
    {
        /// <summary>
        /// Flags holds an int next to the individual bools; nothing here keeps them consistent with
        /// each other.
        /// </summary>
        public int Flags { get; set; }
        public bool UseWeb { get; set; }
        public bool UseAndroid { get; set; }
        public bool UseiOS { get; set; }
        public bool UseJME { get; set; }
        public bool UseBB { get; set; }
    }

    public class DynamicField
    {
        public long Id { get; set; }
        public long CampaignId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Inside WSClient.Model the names Flags and Type refer to the classes declared below,
        /// because types of the enclosing namespace are found before imported ones. Each property
        /// shares its name with its type, which C# allows.
        /// </summary>
        public Flags Flags { get; set; }
        public short Order { get; set; }
        /// <summary>
        /// Options is not initialised, so a DynamicField without options may carry null rather than
        /// an empty list.
        /// </summary>
        public List<Option> Options { get; set; }
        public int Representation { get; set; }
        public Type Type { get; set; }
    }

    public class Flags 
    {
        public int FlagsID { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsVisible { get; set; }
        public bool ChargePoints { get; set; }
    }

    public class Option 
    {
        public long Id { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// UseDefaultValue is a per-option bool; nothing here limits how many options in one list
        /// set it.
        /// </summary>
        public bool UseDefaultValue { get; set; }
    }

    public class Type 
    {
        public long Id { get; set; }
        public short DataType { get; set; }
        public int Length { get; set; }
    }
}
