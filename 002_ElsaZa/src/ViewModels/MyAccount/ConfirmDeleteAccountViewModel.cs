using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using bravovan.CustomerArea.Request;
using ElsaZa.Models.DeleteAccount;
using ElsaZa.Models.Entry;
using ElsaZa.Session;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using Xamarin.Forms;
using Question = ElsaZa.Models.DeleteAccount.Question;

namespace ElsaZa.ViewModels.MyAccount
{
    /// <summary>
    /// The last step of deleting the account: the deletion poll (Configuration's
    /// DELETE_ACCOUNT_POLL_ID) asks why, then the account is marked as asking for its deletion (the
    /// FINAL_USER_DELETE_ACCOUNT dynamic fields) and the session ends.
    /// </summary>
    public class ConfirmDeleteAccountViewModel : BaseViewModel
    {
        private bool _showPoll;
        private Poll _poll;

        /// <summary>
        /// True when the customer has the deletion poll to answer.
        /// </summary>
        public bool ShowPoll
        {
            get => _showPoll;
            set => SetProperty(ref _showPoll, value);
        }

        /// <summary>
        /// The poll's questions in their order; a question with choices is a RadioEntry (its value
        /// is the chosen choice's id), one without a free-text BaseEntry.
        /// </summary>
        public List<Question> Questions { get; } = new List<Question>();

        public Command DeleteAccountCommand { get; }

        public ConfirmDeleteAccountViewModel()
        {
            DeleteAccountCommand = new Command(DeleteAccount);
        }

        /// <summary>
        /// Looks for the deletion poll among the customer's active polls not yet answered.
        /// </summary>
        public async Task SearchPolls()
        {
            IsBusy = true;
            var response = await new GetPollsByCustomerRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Pagination = new bravovan.Model.Pagination
                {
                    InitLimit = 0,
                    RowCount = 100
                },
                ActiveStatusFilter = "1",
                CompleteStatusFilter = "2"
            }.Send();
            IsBusy = false;

            var pollId = Configuration.Configuration.Instance.DELETE_ACCOUNT_POLL_ID.ToString();
            _poll = response.Success ? response.Polls.Find(it => it.Id == pollId) : null;
            if (_poll == null)
            {
                ShowPoll = false;
                return;
            }

            foreach (var item in _poll.Questions.OrderBy(it => it.OrderToShow))
            {
                BaseEntry entry;
                if (item.Choices.Count > 0)
                {
                    entry = new RadioEntry
                    {
                        Options = item.Choices.Select(choice => new RadioEntry.RadioOption
                        {
                            Id = (int)choice.Id,
                            Label = choice.Description,
                            Value = choice.Id.ToString()
                        }).ToList()
                    };
                }
                else
                {
                    entry = new BaseEntry();
                }
                entry.Label = item.Description;
                Questions.Add(new Question
                {
                    Number = (short)item.OrderToShow,
                    Id = item.Id,
                    Entry = entry
                });
            }
            ShowPoll = Questions.Count > 0;
        }

        /// <summary>
        /// Sends the answers given, marks the account as asking for its deletion and closes the
        /// session (back to the login page). A refusal of the mark keeps the session.
        /// </summary>
        public async void DeleteAccount()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            var config = Configuration.Configuration.Instance;
            var session = await TokenResource.Instance.CustomerArea();

            if (ShowPoll)
            {
                await new AnswerPollRQ
                {
                    Session = session,
                    PollID = _poll.Id,
                    MovementID = _poll.AnswerLinks != null ? long.Parse(_poll.AnswerLinks.MovementId) : 0,
                    QuestionsAnswersList = Questions.Where(it => !string.IsNullOrWhiteSpace(it.Entry.Value)).Select(it =>
                    {
                        var answer = new QuestionsAnswers { QuestionID = it.Id };
                        if (it.Entry is RadioEntry)
                        {
                            answer.AnswerChoiceList.Add(int.Parse(it.Entry.Value));
                        }
                        else
                        {
                            answer.AnswerStringValue = it.Entry.Value;
                        }
                        return answer;
                    }).ToList()
                }.Send();
            }

            var customer = (await new GetCustomerRQ { Session = session }.Send()).Customer;
            SetDynamicField(customer, config.FINAL_USER_DELETE_ACCOUNT_ID, config.FINAL_USER_REQUEST_DELETE_ACCOUNT_ID.ToString());
            SetDynamicField(customer, config.FINAL_USER_DELETE_ACCOUNT_DATE_ID, Common.Utilities.DateFormat(DateTime.Now));
            customer.DynamicFields = customer.DynamicFields.FindAll(it => !string.IsNullOrEmpty(it.Value));

            var modify = await new ModifyCustomerRQ
            {
                Session = session,
                Customer = customer
            }.Send();
            IsBusy = false;

            if (!modify.Success)
            {
                ShowToastModal("Ha ocurrido un error", modify.Message, ToastModal.Type.ERROR);
                return;
            }

            Principal.Shared.CloseSession();
        }

        private static void SetDynamicField(bravovan.Model.Customer customer, long id, string value)
        {
            var field = customer.DynamicFields.Find(it => it.Id == id);
            if (field == null)
            {
                customer.DynamicFields.Add(new PersonalInfoDynamicField { Id = id, Value = value });
            }
            else
            {
                field.Value = value;
            }
        }
    }
}
