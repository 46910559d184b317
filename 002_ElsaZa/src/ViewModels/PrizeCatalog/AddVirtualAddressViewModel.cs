/*
 * Holds the form for an email delivery address: a free-text description and an email entered
 * twice. Each is built with its label in the constructor, and the two EmailEntry objects are never
 * compared here.
 */
using ElsaZa.Common;
using ElsaZa.Models.Entry;
using ElsaZa.Session;
using WSClient.Model;

namespace ElsaZa.ViewModels.PrizeCatalog
{
    public class AddVirtualAddressViewModel : BaseViewModel
    {
        public BaseEntry Description { get; set; }
        public EmailEntry Email { get; set; }
        public EmailEntry ConfirmEmail { get; set; }

        public AddVirtualAddressViewModel()
        {
            Description = new BaseEntry()
            {
                Label = "Descripción (Ej. Oficina, Casa)"
            };

            Email = new EmailEntry()
            {
                Label = "Correo Electrónico"
            };

            ConfirmEmail = new EmailEntry()
            {
                Label = "Confirmar Correo Electrónico"
            };
        }
    }
}
