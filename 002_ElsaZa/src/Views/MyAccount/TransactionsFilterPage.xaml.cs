/*
 * Modal page that lets the user pick one movement kind and hands its id to the Interface callback.
 * The constructor fills the picker from bravovan.WSClient.MovementDictionary.Map and binds the
 * page to itself. MovementId can then preselect an option. Each button either reports the chosen
 * id, or reports 0 after clearing the choice, and then closes the modal.
 */
using ElsaZa.Models;
using ElsaZa.Models.Entry;
using System;
using System.Linq;
using bravovan;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.MyAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsFilterPage : ContentPage
    {
        /// <summary>
        /// Wraps one dictionary entry so the picker can show Description and return the entry's key
        /// as Id.
        /// </summary>
        public class MovementType : IPickerObjectSelected
        {
            public long Id { get; set; }
            public string Description { get; set; }

            public string GetDescription()
            {
                return Description;
            }

            public long GetSelectedId()
            {
                return Id;
            }
        }

        public TransactionFilterProtocol Interface;
        public PickerEntry Movements { get; set; }

        private long movementId;
        /// <summary>
        /// The kind the list is filtered by, chosen in the picker when set (callers set it after
        /// the constructor).
        /// </summary>
        public long MovementId
        {
            get => movementId;
            set
            {
                movementId = value;
                // Zero is the "no filter" value the buttons send, so it leaves the picker's
                // current value as it is.
                if (movementId != 0)
                    Movements.Value = Movements.Options.Where(it => it.GetSelectedId() == movementId).First();
            }
        }

        public TransactionsFilterPage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetModalPresentationStyle(On<iOS>(), UIModalPresentationStyle.OverFullScreen);

            Movements = new PickerEntry()
            {
                Label = "Movimiento"
            };

            // Each key/value pair becomes one option, so option ids match the dictionary keys that
            // MovementId looks up.
            foreach (var movement in bravovan.WSClient.MovementDictionary.Map)
            {
                Movements.Options.Add(new MovementType()
                {
                    Id = movement.Key,
                    Description = movement.Value
                });
            }

            // Binding to the page itself lets the XAML reach Movements directly.
            BindingContext = this;
        }

        void Close_Tapped(System.Object sender, System.EventArgs e)
        {
            // Closes without calling Interface, so no filter value is reported.
            Navigation.PopModalAsync();
        }

        void LinkButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // With nothing picked this sends 0, the same value the clear button sends.
            Interface?.ApplyFilter(Movements.Value != null ? Movements.Value.GetSelectedId() : 0);
            Navigation.PopModalAsync();
        }

        void LinkButton_Clicked_1(System.Object sender, System.EventArgs e)
        {
            // Clears the picker and then reports 0, so both the page and the caller end with no
            // filter.
            Movements.Value = null;
            Interface?.ApplyFilter(0);
            Navigation.PopModalAsync();
        }
    }
}
