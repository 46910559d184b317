/*
 * Operator account with identity, an Int16 language code, a list of Flag entries and a Profile of
 * permissions. Flags and Profile are public fields, not properties, and both start null.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class Operator
    {
        public long Id { get; set; }
        public string Username { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public Int16 Language { get; set; }
        public List<Flag> Flags;
        public Profile Profile;
    }
    /// <summary>
    /// Pairs a raw int Flags value with an IsEnabled bool.
    /// </summary>
    public class Flag
    {
        public int Flags { get; set; }
        public bool IsEnabled { get; set; }
    }
    /// <summary>
    /// Profile keeps Rights as an Int64 alongside separate Can... bools. Nothing in this class
    /// keeps the two in step, so setting one leaves the other unchanged.
    /// </summary>
    public class Profile
    {
        //Properties
        public Int64 Rights { get; set; }

        /// <summary>
        /// Each Can... flag is an independent auto-property that defaults to false, so a fresh
        /// Profile grants none of them.
        /// </summary>
        public bool CanDoNewCard { get; set; }
        public bool CanChargeCredits { get; set; }
        public bool CanDischargeCredits { get; set; }
        public bool CanChargePoints { get; set; }
        public bool CanDischargePoints { get; set; }
        public bool CanDoSale { get; set; }
        public bool CanApplyDiscount { get; set; }
        public bool CanAcceptVouchers { get; set; }
        public bool CanDeliverPromotions { get; set; }
        public bool CanLockCard { get; set; }
        public bool CanUnlockCard { get; set; }
        public bool CanReplaceCard { get; set; }
        public bool CanSearchCustomer { get; set; }
        public bool CanExchangePrizes { get; set; }
        public bool CanDeliverPrizes { get; set; }
        public bool CanExtendExpirationDate { get; set; }
        public bool CanModifyCategory { get; set; }
        public bool CanDeliverStatusPoints { get; set; }
        public bool CanRequestPoints { get; set; }
        public bool CanCancelTransaction { get; set; }
        public bool CanTransferPoints { get; set; }
        public bool CanCancelOtherTerminalTransactions { get; set; }
        public bool CanCancelTransactionById { get; set; }
        public bool CanLockCustomers { get; set; }
        public bool CanUnlockCustomers { get; set; }
        public bool CanModifyCustomer { get; set; }
        public bool CanDoCheckIn { get; set; }
        public bool CanDoCheckOut { get; set; }

    }
}
