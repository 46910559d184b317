/*
 * Holds the lists of pending and completed evaluations, plus the command that opens the photo page
 * for one evaluation. A static Shared instance exists, but the constructor is public, so other
 * instances can be made with their own empty lists.
 */
using System;
using System.Collections.Generic;
using ElsaZa.Common;
using ElsaZa.Models.Movements;
using ElsaZa.Session;
using ElsaZa.Views.Tracking;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ElsaZa.ViewModels.Tracking
{
    public class EvaluationViewModel : BaseViewModel
    {
        public List<Evaluation> PendingEvaluationsList { get; set; }
        public List<Evaluation> CompletedEvaluationsList { get; set; }
        public Command AddPhotoCommand { get; set; }
        public static EvaluationViewModel Shared { get; } = new EvaluationViewModel();

        public EvaluationViewModel()
        {
            PendingEvaluationsList = new List<Evaluation>();
            CompletedEvaluationsList = new List<Evaluation>();
            
            // If IsSuper is false, the command opens an AddPhotoPage on the tracking stack, titled
            // with the evaluation and bound to it. If IsSuper is true, the tap does nothing.
            AddPhotoCommand = new Command<Evaluation>(async (Evaluation evaluation) =>
            {
                if (ElsaZa.Session.Principal.Shared.IsSuper)
                {
                    return;
                }

                AddPhotoPage page = new AddPhotoPage();
                page.BaseTitle = evaluation.Title;
                page.ViewModel.Evaluation = evaluation;

                await NavigationHolder.Shared.TrackingNavigation.PushAsync(page);
            });
        }
    }
}
