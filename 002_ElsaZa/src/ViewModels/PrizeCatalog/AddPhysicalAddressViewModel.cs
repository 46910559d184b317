/*
 * Holds the input fields for a physical delivery address in the prize catalog. Each field is an
 * entry object that carries its own label, and the constructor builds all ten with their Spanish
 * captions so the page can bind to them. Zip code and mobile number use ZipCodeEntry and
 * PhoneEntry, and the rest use plain BaseEntry. No checking or saving of the address happens in
 * this class.
 */
using ElsaZa.Common;
using ElsaZa.Models.Entry;
using ElsaZa.Session;
using WSClient.Model;

namespace ElsaZa.ViewModels.PrizeCatalog
{
    public class AddPhysicalAddressViewModel : BaseViewModel
    {
        public BaseEntry Description { get; set; }
        public BaseEntry Addressee { get; set; }
        public BaseEntry Street { get; set; }
        public BaseEntry IntNumber { get; set; }
        public BaseEntry ExtNumber { get; set; }
        public ZipCodeEntry ZipCode { get; set; }
        public BaseEntry Colony { get; set; }
        public BaseEntry State { get; set; }
        public BaseEntry Municipality { get; set; }
        public PhoneEntry MobileNumber { get; set; }

        /// <summary>
        /// Every entry is created here, so none of the bound properties is null when the page first
        /// reads them.
        /// </summary>
        public AddPhysicalAddressViewModel()
        {
            Description = new BaseEntry()
            {
                Label = "Descripción"
            };

            Addressee = new BaseEntry()
            {
                Label = "Destinatario"
            };

            Street = new BaseEntry()
            {
                Label = "Calle"
            };

            IntNumber = new BaseEntry()
            {
                Label = "No. Interior"
            };

            ExtNumber = new BaseEntry()
            {
                Label = "No. Exterior"
            };

            ZipCode = new ZipCodeEntry()
            {
                Label = "Código Postal"
            };

            Colony = new BaseEntry()
            {
                Label = "Colonia"
            };

            State = new BaseEntry()
            {
                Label = "Estado"
            };

            Municipality = new BaseEntry()
            {
                Label = "Municipio o Alcaldía"
            };

            MobileNumber = new PhoneEntry()
            {
                Label = "Número de Celular"
            };
        }
    }
}
