/*
 * Looks up a customer from one text entry, treating an all-digit value as a card number and a
 * valid email address as an email. SearchUser and SearchUserGetInfo both run Validate first, which
 * normalizes Entry.Value in place, and then send a remote request with a terminal session token.
 * Every failure path shows a toast modal and returns null, so callers only check for null. Card
 * lookups also reject customers whose balance category is the developer category or is none of
 * four configured categories.
 */
using Common;
using System.Linq;
using System.Threading.Tasks;
using WSClient;
using WSClient.Model;
using WSClient.Terminal.Request;
using WSClient.Terminal.Response;
using ElsaZa.Configuration;
using ElsaZa.Views.Templates.Modal;
using ElsaZa.Models.Entry;

namespace ElsaZa.ViewModels.Login
{
    public class BaseSearchUser : BaseViewModel
    {

        /// <summary>
        /// Must be set before any method here is called, since each one reads Entry.Value without a
        /// null check.
        /// </summary>
        public BaseEntry Entry { get; set; }

        public enum EntryType
        {
            INVALID,
            EMAIL,
            CARD
        }

        public async Task<CustomerTerminal> SearchUser()
        {
            var (valid, type) = Validate();
            if (!valid) return null;
            if (type == EntryType.EMAIL) return await SearchByEmail();
            if (type == EntryType.CARD) return await SearchByCard();
            return null;
        }

        /// <summary>
        /// Same dispatch as SearchUser, except that card entries go through SearchByCardGetInfo,
        /// which reads one customer from GetInfo instead of searching a list.
        /// </summary>
        public async Task<CustomerTerminal> SearchUserGetInfo()
        {
            var (valid, type) = Validate();
            if (!valid) return null;
            if (type == EntryType.EMAIL) return await SearchByEmail();
            if (type == EntryType.CARD) return await SearchByCardGetInfo();
            return null;
        }


        public async Task<CustomerTerminal> SearchByEmail()
        {

            var rq = new SearchCustomerByPersonalDataRQ
            {
                SessionID = await TokenResource.Instance.Terminal(),
                Email = Entry.Value
            };

            SearchCustomerByPersonalDataRP rs = await rq.Send();

            // A nonzero AnswerCode means the service failed, and its own message is shown to the
            // user.
            if (rs.AnswerCode != 0)
            {
                ShowToastModal("Hay un problema", rs.Message, ToastModal.Type.ERROR);
                return null;
            }
            // The list may hold customers other than the one asked for, so only an exact match on
            // the normalized address counts. Because Validate lowercased the entry, a stored
            // address containing uppercase letters does not match.
            if (rs.CustomerList.Count == 0 || !rs.CustomerList.Any(it => it.PersonalInfo.MailContactData == Entry.Value))
            {
                ShowToastModal("Usuario no encotrado", "No se encontro el correo electrónico", ToastModal.Type.WARNING);
                return null;
            }


            // Cannot be null here, because the check above already confirmed that a match exists.
            return rs.CustomerList.Find(it => it.PersonalInfo.MailContactData == Entry.Value);
        }

        public async Task<CustomerTerminal> SearchByCard()
        {
            var rq = new SearchCustomerByCardRQ
            {
                SessionID = await TokenResource.Instance.Terminal(),
                Card = Entry.Value,
            };

            SearchCustomerByCardRP rs = await rq.Send();

            if (rs.AnswerCode != 0)
            {
                ShowToastModal("Hay un problema", rs.Message, ToastModal.Type.ERROR);
                return null;
            }
            if (rs.CustomerList.Count == 0 || !rs.CustomerList.Any(it => it.Card == Entry.Value))
            {
                ShowToastModal("Usuario no encontrado", "No se encontro el número de cliente", ToastModal.Type.WARNING);
                return null;
            }

            CustomerTerminal customer = rs.CustomerList.Find(it => it.Card == Entry.Value);
            // For example, a customer in ActiveCategoryId passes, while a category outside the
            // four configured ids fails.
            var isLider = customer.BalanceData.Category == Configuration.Configuration.Instance.ActiveCategoryId
            || customer.BalanceData.Category == Configuration.Configuration.Instance.ProfessionalCategoryId
            || customer.BalanceData.Category == Configuration.Configuration.Instance.DynamicCategoryId
            || customer.BalanceData.Category == Configuration.Configuration.Instance.ExpertCategoryId;

            // The developer category is refused even if it also equals one of the four ids above,
            // and refused card users are told to search by email instead.
            if (customer.BalanceData.Category == Configuration.Configuration.Instance.DeveloperCategoryId || !isLider)
            {
                ShowToastModal("Atención", "Para continuar es necesario que utilice su correo electrónico", ToastModal.Type.WARNING);
                return null;
            }

            return customer;
        }

        public async Task<CustomerTerminal> SearchByCardGetInfo()
        {
            var rq = new GetInfoRQ
            {
                SessionID = await TokenResource.Instance.Terminal(),
                Card = Entry.Value,
            };

            GetInfoRP rs = await rq.Send();

            if (rs.AnswerCode != 0)
            {
                ShowToastModal("Hay un problema", rs.Message, ToastModal.Type.ERROR);
                return null;
            }

            CustomerTerminal customer = rs.Customer;
            // Copies the status from the balance data onto the customer, so callers can read
            // Status directly on the returned object.
            rs.Customer.Status = rs.Customer.BalanceData.Status;
            var isLider = customer.BalanceData.Category == Configuration.Configuration.Instance.ActiveCategoryId
            || customer.BalanceData.Category == Configuration.Configuration.Instance.ProfessionalCategoryId
            || customer.BalanceData.Category == Configuration.Configuration.Instance.DynamicCategoryId
            || customer.BalanceData.Category == Configuration.Configuration.Instance.ExpertCategoryId;

            if (customer.BalanceData.Category == Configuration.Configuration.Instance.DeveloperCategoryId || !isLider)
            {
                ShowToastModal("Atención", "Para continuar es necesario que utilice su correo electrónico", ToastModal.Type.WARNING);
                return null;
            }

            return customer;
        }

        public (bool, EntryType) Validate()
        {
            // Normalizes in place, so the search methods later send and compare the trimmed,
            // lowercased value; a null value stays null and is left to Entry.Validate.
            Entry.Value = Entry.Value?.Trim()?.ToLower();

            if (!Entry.Validate()) return (false, EntryType.INVALID);
            if (Utilities.IsNumber(Entry.Value)) return (true, EntryType.CARD);
            if (Utilities.IsValidEmail(Entry.Value)) return (true, EntryType.EMAIL);

            ShowToastModal("Hay un problema", "El dato ingresado no es válido, por favor verificar.", ToastModal.Type.WARNING);
            return (false, EntryType.INVALID);
        }

    }
}
