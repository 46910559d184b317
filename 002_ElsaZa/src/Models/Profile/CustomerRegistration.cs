using System.Threading.Tasks;
using bravovan.CustomerArea.Request;
using ElsaZa.Models.Entry;
using WSClient;

namespace ElsaZa.Models.Profile
{
    /// <summary>
    /// The customer's contact fields as a form: e-mail, mobile and telephone.
    /// </summary>
    public class CustomerRegistration
    {
        public EmailEntry Email { get; set; } = new EmailEntry { Label = "Correo Electrónico" };
        public PhoneEntry MobilePhone { get; set; } = new PhoneEntry { Label = "Celular" };
        public PhoneEntry Phone { get; set; } = new PhoneEntry { Label = "Teléfono", Required = false };

        /// <summary>
        /// Fills the fields with the customer of the session as the customer area holds it; a
        /// failed answer leaves them as they were.
        /// </summary>
        public async Task FillWithSessionData()
        {
            var response = await new GetCustomerRQ
            {
                Session = await TokenResource.Instance.CustomerArea()
            }.Send();
            if (response.AnswerCode != 0)
            {
                return;
            }

            Email.Value = response.Customer.MailContactData;
            MobilePhone.Value = response.Customer.MobileContactData;
            Phone.Value = response.Customer.TelephoneContactData;
        }

        /// <summary>
        /// Checks every field, so each shows its own message.
        /// </summary>
        public bool Validate()
        {
            bool isValid = Email.Validate();
            isValid &= MobilePhone.Validate();
            isValid &= Phone.Validate();
            return isValid;
        }
    }
}
