using System.Linq;
using ElsaZa.Models;
using ElsaZa.ViewModels.Tracking;

namespace ElsaZa.ViewModels.Goals
{
    /// <summary>
    /// The monthly evaluation of the period shown in the Goals tab: the evaluations, built as
    /// My Points builds them, and the score, their sum.
    /// </summary>
    public class MonthlyEvaluationViewModel : MyPointsViewModel
    {
        private double score;
        public double Score
        {
            get => score;
            set => SetProperty(ref score, value);
        }

        public MonthlyEvaluationViewModel()
        {
            CurrentMonth = MyPointsHolder.Shared.GetCurrentMonth;
            Evaluations.CollectionChanged += (sender, e) => Score = Evaluations.Sum(it => it.Value);
            SearchEvaluation();
        }
    }
}
