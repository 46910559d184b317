/*
 * Flattens one customer's card, login, points, credits, personal and contact data into a single
 * object with no logic. Two properties use types from the bravovan.Model namespace, which are
 * written fully qualified because that namespace is not imported. DynamicFields starts as an empty
 * list, while the other reference properties start null.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class InferiorLevelCustomer
    {
        public long Id { get; set; }
        public string Card { get; set; }
        public string FidelyCode { get; set; }
        /// <summary>
        /// Category is a string here, whereas CustomerBalanceTerminal stores its Category as a
        /// long.
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// Customer_area_status is a short here but an int in CustomerTerminal.
        /// </summary>
        public short Customer_area_status { get; set; }
        public short Status { get; set; }
        public string Pincode { get; set; }
        /// <summary>
        /// Expiration is non-nullable and reads DateTime.MinValue when unset, while Birthdate and
        /// ActivationDate can be null.
        /// </summary>
        public DateTime Expiration { get; set; }
        public string UserName { get; set; }
        public bravovan.Model.CustomerLoginFlags Flags { get; set; }
        public int CardType { get; set; }
        public long LanguageId { get; set; }
        public double PointsCharged { get; set; }
        /// <summary>
        /// The count properties are doubles here, while CustomerBalanceTerminal stores its counts
        /// as ints. Moving a value from here into an int needs an explicit cast.
        /// </summary>
        public double PointsChargedCount { get; set; }
        public double PointsUsed { get; set; }
        public double PointsUsedCount { get; set; }
        public long ZoneId { get; set; }
        public double PointsStatusCharged { get; set; }
        public double PointsStatusUsed { get; set; }
        public double PointsMLMCharged { get; set; }
        public double PointsMLMUsed { get; set; }
        public double CreditsCharged { get; set; }
        public double CreditsUsed { get; set; }
        public double CreditsGiftCharged { get; set; }
        public string IdentityCard { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Gender { get; set; }
        public DateTime? Birthdate { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Balances are stored independently of the charged and used totals above; nothing
        /// recomputes them.
        /// </summary>
        public double Balance_points { get; set; }
        public double Balance_credits { get; set; }
        public double Balance_status_points { get; set; }
        public double PointsToExpire { get; set; }
        public double ExpiredPoints { get; set; }
        public long? GeoLevel1 { get; set; }
        public long? GeoLevel2 { get; set; }
        public long? GeoLevel3 { get; set; }
        public long? GeoLevel4 { get; set; }
        public long? GeoLevel5 { get; set; }
        public DateTime? ActivationDate { get; set; }
        public bravovan.Model.CustomerLoginPrivacy Privacy { get; set; }
        public string MailContactData { get; set; }
        public string MobileContactData { get; set; }
        public string ContactNameContactData { get; set; }
        public string TelephoneContactData { get; set; }
        public string FaxContactData { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string AddressPrefix { get; set; }
        public string Zip { get; set; }
        public int TotalExchangedPrizes { get; set; }
        public List<PersonalInfoDynamicField> DynamicFields { get; set; } = new List<PersonalInfoDynamicField>();
    }
}
