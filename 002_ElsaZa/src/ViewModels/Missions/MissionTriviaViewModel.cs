using System.Linq;
using ElsaZa.Models.Missions;
using ElsaZa.Views.Missions;
using ElsaZa.Views.Templates.Modal;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.Model;
using Xamarin.Forms;

namespace ElsaZa.ViewModels.Missions
{
    /// <summary>
    /// A trivia's questions, one radio entry each. Send needs every question answered; it sends
    /// the chosen answers (AnswerPoll, on the trivia's movement) and shows the points won, or the
    /// right answers when none was right.
    /// </summary>
    public class MissionTriviaViewModel : BaseViewModel
    {
        public MissionTrivia Mission { get; }

        public Command SendCommand { get; }

        public MissionTriviaViewModel(MissionTrivia mission)
        {
            Mission = mission;
            SendCommand = new Command(Send);
        }

        private async void Send()
        {
            if (IsBusy)
            {
                return;
            }

            // Every question is checked, so each unanswered one shows its message.
            var answered = true;
            foreach (var question in Mission.Questions)
            {
                answered &= question.Entry.Validate();
            }
            if (!answered)
            {
                ShowToastModal("Trivia", "Responde todas las preguntas", ToastModal.Type.WARNING);
                return;
            }

            IsBusy = true;
            var response = await new AnswerPollRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                MovementID = global::Common.Utilities.SaveInt64(Mission.MovementID),
                PollID = Mission.Id,
                QuestionsAnswersList = Mission.Questions.Select(it => new QuestionsAnswers
                {
                    QuestionID = it.Id,
                    AnswerChoiceList = { int.Parse(it.Entry.Value) }
                }).ToList()
            }.Send();
            IsBusy = false;

            if (!response.Success)
            {
                ShowToastModal("Trivia", response.Message, ToastModal.Type.ERROR);
                return;
            }

            var wrong = Mission.Questions.Where(it => it.Entry.Value != it.AnswerId).ToList();
            var points = Mission.Questions.Except(wrong).Sum(it => it.Points);
            var answer = string.Join(", ", wrong.Select(it => it.Answer));
            await Application.Current.MainPage.Navigation.PushModalAsync(new SuccessTriviaPage(points, answer));
        }
    }
}
