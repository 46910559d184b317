/*
 * Holds three independent boolean flags for each of 21 customer data fields: Show, IsMandatory and
 * IsReadOnly. The class is a flat set of auto-properties with no logic. Adding a field means
 * adding all three flags, since they are linked only by their shared name pattern. Every flag
 * defaults to false, so a newly constructed instance marks every field as not shown, not mandatory
 * and not read-only.
 */
using System;

namespace WSClient.Model {
    #region CompleteCustomerFields
    /// <summary>
    /// The flags are not tied to one another: nothing here makes IsMandatory or IsReadOnly imply
    /// Show. Code reading an instance has to decide for itself what a combination such as a hidden
    /// but mandatory field means.
    /// </summary>
    public class CompleteCustomerFields {

        /// <summary>
        /// Each group keeps the same order and naming pattern, Show&lt;Field&gt;,
        /// IsMandatory&lt;Field&gt;, IsReadOnly&lt;Field&gt;. Keep that pattern when adding a field
        /// so the three flags of one field stay recognisable as a set.
        /// </summary>
        public  Boolean ShowName { get; set; }
	    public  Boolean IsMandatoryName { get; set; }
	    public  Boolean IsReadOnlyName { get; set; }
	    public  Boolean ShowSurname { get; set; }
	    public  Boolean IsMandatorySurname { get; set; }
	    public  Boolean IsReadOnlySurname { get; set; }
	    public  Boolean ShowBirthdate { get; set; }
	    public  Boolean IsMandatoryBirthdate { get; set; }
	    public  Boolean IsReadOnlyBirthdate { get; set; }
	    public  Boolean ShowAddress { get; set; }
	    public  Boolean IsMandatoryAddress { get; set; }
	    public  Boolean IsReadOnlyAddress { get; set; }
	    public  Boolean ShowAddressPrefix { get; set; }
	    public  Boolean IsMandatoryAddressPrefix { get; set; }
	    public  Boolean IsReadOnlyAddressPrefix { get; set; }
	    public  Boolean ShowZipCode { get; set; }
	    public  Boolean IsMandatoryZipCode { get; set; }
	    public  Boolean IsReadOnlyZipCode { get; set; }
	    public  Boolean ShowCountry { get; set; }
	    public  Boolean IsMandatoryCountry { get; set; }
	    public  Boolean IsReadOnlyCountry { get; set; }
	    public  Boolean ShowGeoLevels { get; set; }
	    public  Boolean IsMandatoryGeoLevels { get; set; }
	    public  Boolean IsReadOnlyGeoLevels { get; set; }
	    public  Boolean ShowDNI { get; set; }
	    public  Boolean IsMandatoryDNI { get; set; }
	    public  Boolean IsReadOnlyDNI { get; set; }
	    public  Boolean ShowDNIType { get; set; }
	    public  Boolean IsMandatoryDNIType { get; set; }
	    public  Boolean IsReadOnlyDNIType { get; set; }
	    public  Boolean ShowTelephone { get; set; }
	    public  Boolean IsMandatoryTelephone { get; set; }
	    public  Boolean IsReadOnlyTelephone { get; set; }
	    public  Boolean ShowFax { get; set; }
	    public  Boolean IsMandatoryFax { get; set; }
	    public  Boolean IsReadOnlyFax { get; set; }
	    public  Boolean ShowMobile { get; set; }
	    public  Boolean IsMandatoryMobile { get; set; }
	    public  Boolean IsReadOnlyMobile { get; set; }
	    public  Boolean ShowEmail { get; set; }
	    public  Boolean IsMandatoryEmail { get; set; }
	    public  Boolean IsReadOnlyEmail { get; set; }
	    public  Boolean ShowGender { get; set; }
	    public  Boolean IsMandatoryGender { get; set; }
	    public  Boolean IsReadOnlyGender { get; set; }
	    public  Boolean ShowNotes { get; set; }
	    public  Boolean IsMandatoryNotes { get; set; }
	    public  Boolean IsReadOnlyNotes { get; set; }
	    /// <summary>
	    /// These field names (CustomerDataCanBeUsedForPromotions and the two after it) do not match
	    /// the PersonalInfoPrivacy properties UsedForPromotions, UsedForStatistics and
	    /// UsedByOthers, so nothing links the two by name.
	    /// </summary>
	    public  Boolean ShowCustomerDataCanBeUsedForPromotions { get; set; }
	    public  Boolean IsMandatoryCustomerDataCanBeUsedForPromotions { get; set; }
	    public  Boolean IsReadOnlyCustomerDataCanBeUsedForPromotions { get; set; }
	    public  Boolean ShowCustomerDataCanBeUsedForStatistics { get; set; }
	    public  Boolean IsMandatoryCustomerDataCanBeUsedForStatistics { get; set; }
	    public  Boolean IsReadOnlyCustomerDataCanBeUsedForStatistics { get; set; }
	    public  Boolean ShowCustomerDataCanBeUsedByOthers { get; set; }
	    public  Boolean IsMandatoryCustomerDataCanBeUsedByOthers { get; set; }
	    public  Boolean IsReadOnlyCustomerDataCanBeUsedByOthers { get; set; }
	    public  Boolean ShowAccountNumber { get; set; }
	    public  Boolean IsMandatoryAccountNumber { get; set; }
	    public  Boolean IsReadOnlyAccountNumber { get; set; }
	    public  Boolean ShowFrequentFlyerNumber { get; set; }
	    public  Boolean IsMandatoryFrequentFlyerNumber { get; set; }
	    public  Boolean IsReadOnlyFrequentFlyerNumber { get; set; }
    }
    #endregion CompleteCustomerFields

}
