/*
 * Holds a customer's account flags as plain settable properties, so a flag that a reply leaves out
 * reads false.
 */
namespace bravovan.Model
{
    /// <summary>
    /// Flags of a customer's account as the log-in and customer replies give them.
    /// </summary>
    public class CustomerLoginFlags
    {
        /// <summary>
        /// The raw Flags text is kept beside the booleans; nothing in this class derives either one
        /// from the other.
        /// </summary>
        public string Flags { get; set; }
        public bool ActivatedFromPointsCharge { get; set; }
        public bool NameChanged { get; set; }
        public bool FailCardActivation { get; set; }
        public bool MigratedFromValteVik1 { get; set; }
        public bool MigratedFromValteVik2 { get; set; }
        public bool MigratedFromFNet1 { get; set; }
        public bool MigratedFromFNet2 { get; set; }
        public bool FatherExtension { get; set; }
        public bool ActivatedOfflineWithoutPoints { get; set; }
        public bool Merged { get; set; }
        public bool Imported { get; set; }
        public bool WonPointsByCompleteAllData { get; set; }
        public bool DecrementCardStockByImport { get; set; }
        public bool NotGivePointsOnActivationFromExternalComponent { get; set; }
    }
}
