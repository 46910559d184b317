/*
 * Shows a toast whose frame colour depends on severity, then scales it in from 0.1 to full size.
 * It scales back out and hides after five seconds, or sooner on an upward swipe. Both exit paths
 * raise FinishedCallback once hidden. The showVersion counter, bumped by every show and every
 * swipe, lets a waiting timer tell whether its show is still current.
 */
using ElsaZa.Controls;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaZa.Views.Templates.Modal
{

    public partial class ToastModal : ContentView
    {
        public enum Type
        {
            ERROR,
            WARNING,
            NOTIFICATION
        }

        /// <summary>
        /// Milliseconds for each scale animation, used for appearing and disappearing alike.
        /// </summary>
        public uint Duration { get; } = 300;
        private int showVersion;
        public ToastModal()
        {
            InitializeComponent();
            // Swiping up runs closeButton_Clicked, so the toast can be dismissed before the timer
            // ends.
            var swipeGesture = new SwipeGestureRecognizer { Direction = SwipeDirection.Up };
            swipeGesture.Swiped += closeButton_Clicked;
            toast.GestureRecognizers.Add(swipeGesture);
        }

        public string Text
        {
            set
            {
                labelText.Text = value;
            }
        }

        public string Title
        {
            set
            {
                labelTitle.Text = value;
            }
        }

        public bool Block { get; set; }

        public event EventHandler FinishedCallback;

        public async void ShowModal(string title, string message, Type type = Type.ERROR)
        {

            // Each type sets its own frame background, and ERROR is used when no type is given.
            if (type == Type.ERROR)
            {
                frame.BackgroundColor = Color.FromHex("#EFBDC0");
            }
            else if (type == Type.NOTIFICATION)
            {
                frame.BackgroundColor = Color.FromHex("#CAF1BE");
            }
            else
            if (type == Type.WARNING)
            {
                frame.BackgroundColor = Color.FromHex("#F2B968");
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                Title = title;
                Text = message;
                IsVisible = true;
                toast.Scale = 0.1;
                // Scale is set to 1 after the animation so the toast ends at full size.
                await toast.ScaleTo(1, Duration, Easing.SinInOut);
                toast.Scale = 1;
            });

            // A later ShowModal or a swipe increments showVersion during the delay. For example,
            // version 3 against showVersion 4 makes this timer do nothing.
            var version = ++showVersion;
            await Task.Delay(5000);
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Reached only if neither the tap or swipe path nor a newer call has taken over
                // the toast, so FinishedCallback is not raised a second time by the five-second timer.
                if (!IsVisible || version != showVersion)
                {
                    return;
                }

                toast.Scale = 1;
                await toast.ScaleTo(0.1, Duration, Easing.SinInOut);
                IsVisible = false;
                toast.Scale = 0.1;
                FinishedCallback?.Invoke(null, null);
            });
        }


        void closeButton_Clicked(object sender, EventArgs e)
        {
            // Bumping the counter makes any pending five-second timer skip its own hide.
            ++showVersion;
            Device.BeginInvokeOnMainThread(async () =>
            {
                toast.Scale = 1;
                await toast.ScaleTo(0.1, Duration, Easing.SinInOut);
                IsVisible = false;
                toast.Scale = 0.1;
                FinishedCallback?.Invoke(null, null);
            });
        }
    }


}
