/*
 * Shows a self-evaluation page that slides in from the left, binds to the shared
 * EvaluationViewModel, and lays out the pending and completed evaluations as tiles in two grids.
 * GetEvaluations reads both lists from that shared view model and adds one framed icon-and-title
 * tile per item, two per row. Pending tiles run the view model's AddPhotoCommand with the tapped
 * item as the parameter. The grids and styles it uses come from the XAML loaded by
 * InitializeComponent in the constructor.
 */
using FormsControls.Base;
using ElsaZa.Common;
using ElsaZa.ViewModels.Tracking;
using System;
using Xamarin.Forms;

namespace ElsaZa.Views.Tracking
{
    public partial class EvaluationPage : ContentPage, IAnimationPage
    {
        public EvaluationPage()
        {
            // PageAnimation is get-only, so it can only be set here in the constructor.
            this.PageAnimation = new SlidePageAnimation
            {
                Duration = AnimationDuration.Long,
                Subtype = AnimationSubtype.FromLeft
            };
            InitializeComponent();
            BindingContext = EvaluationViewModel.Shared;
            // baseLayout only exists after InitializeComponent, so these settings must come after
            // it.
            baseLayout.BackNavigation = NavigationHolder.Shared.TrackingNavigation;
            baseLayout.ShowBackButton = true;
            baseLayout.BackButtonTitle = "Regresar";
            baseLayout.Title = "Autoevaluación";
        }

        public void GetEvaluations()
        {
            int index = 0;
            // Rounds up so an odd count gets a last, half-filled row. For example, 5 items give
            // ceil(2.5) = 3 rows, and the fifth tile lands at column 0, row 2.
            int rows = (int)Math.Ceiling((double)EvaluationViewModel.Shared.PendingEvaluationsList.Count / 2);

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    // This only leaves the inner loop. The remaining outer passes hit the same
                    // check at once, so no tile is added past the end of the list.
                    if (index >= EvaluationViewModel.Shared.PendingEvaluationsList.Count) break;
                    var tapGestureRecognizer = new TapGestureRecognizer
                    {
                        CommandParameter = EvaluationViewModel.Shared.PendingEvaluationsList[index],
                    };
                    // The binding path resolves against the context the frame inherits from the
                    // page, which is the shared view model.
                    tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "AddPhotoCommand");
                    var frame = new Frame
                    {
                        Style = (Style)Resources["UnrealizedFrame"],
                        Content = new StackLayout
                        {
                            Children = {
                            new Image {Source = EvaluationViewModel.Shared.PendingEvaluationsList[index].Icon + "_default"},
                            new Label {
                                Text = EvaluationViewModel.Shared.PendingEvaluationsList[index].Title,
                                HorizontalTextAlignment = TextAlignment.Center,
                                Style = (Style)Resources["TitleLabel"]
                            }
                        }
                        },
                    };

                    frame.GestureRecognizers.Add(tapGestureRecognizer);
                    // The arguments are column j, then row i.
                    pendingEvaluationGrid.Children.Add(frame, j, i);
                    index++;
                }
            }

            index = 0;
            // Only two rows of two are laid out here, so the completed grid shows at most four
            // items.
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (index >= EvaluationViewModel.Shared.CompletedEvaluationsList.Count) break;
                    var frame = new Frame
                    {
                        Style = (Style)Resources["RealizedFrame"],
                        Content = new StackLayout
                        {
                            Children = {
                            new Image {Source = EvaluationViewModel.Shared.CompletedEvaluationsList[index].Icon + "_active"},
                            new Label {
                                Text = EvaluationViewModel.Shared.CompletedEvaluationsList[index].Title,
                                HorizontalTextAlignment = TextAlignment.Center,
                                TextColor = Color.White,
                                Style = (Style)Resources["TitleLabel"]
                            }
                        }
                        },
                    };
                    completedEvaluationGrid.Children.Add(frame, j, i);
                    index++;
                }
            }
        }

        #region IAnimationPage

        public IPageAnimation PageAnimation { get; }

        /// <summary>
        /// Both animation callbacks do nothing. They exist to satisfy IAnimationPage.
        /// </summary>
        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        #endregion
    }
}
