/*
 * Holds a list of questions refilled from the server by GetQuestions, with a static Shared
 * instance available alongside the public constructor.
 */
using APIClient.CytaLio.Request;
using APIClient.Models;
using System.Collections.ObjectModel;

namespace ElsaZa.ViewModels.MyAccount
{
    public class QuestionsViewModel : BaseViewModel
    {
        public ObservableCollection<QuestionObj> QuestionList { get; set; }
        public static QuestionsViewModel Shared { get;} = new QuestionsViewModel();
        public QuestionsViewModel()
        {
            QuestionList = new ObservableCollection<QuestionObj>();
        }
        /// <summary>
        /// Because this is async void, callers cannot await it. The list is cleared before the
        /// request, so it stays empty if the response is unsuccessful.
        /// </summary>
        public async void GetQuestions()
        {
            this.QuestionList.Clear();
            this.IsBusy = true;
            var response = await new QuestionsRQ().Send();
            if (response.Success)
            {
                foreach (var item in response.QuestionList)
                {
                    this.QuestionList.Add(item);
                }

            }
            this.IsBusy = false;
        }


    }
}
