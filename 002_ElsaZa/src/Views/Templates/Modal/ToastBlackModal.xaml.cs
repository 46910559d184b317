/*
 * Shows a message in a toast that grows in, stays about two seconds, then shrinks, hides and
 * raises FinishedCallback. Block drops any call made while a toast is showing, and is cleared just
 * before the hide animation.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElsaZa.Views.Templates.Modal
{
    public partial class ToastBlackModal : ContentView
    {
        public uint Duration { get; } = 200;

        public ToastBlackModal()
        {
            InitializeComponent();
        }

        public bool Block { get; set; }

        public event EventHandler FinishedCallback;

        public async void ShowModal(string message)
        {
            // Calls made while blocked return at once, so their messages are discarded, not
            // queued.
            if (Block)
                return;

            Block = true;

            Device.BeginInvokeOnMainThread(async () =>
            {
                labelText.Text = message;

                this.IsVisible = true;
                toast.Scale = 0.1;
                await toast.ScaleTo(1, Duration, Easing.SinInOut);
                toast.Scale = 1;
            });
 
            // The wait starts once the show work is posted, so the 200 ms grow animation falls
            // within these 2000 ms.
            await Task.Delay(2000);

            Block = false;

            Device.BeginInvokeOnMainThread(async () =>
            {
                toast.Scale = 1;
                await toast.ScaleTo(0.1, Duration, Easing.SinInOut);

                this.IsVisible = false;
                toast.Scale = 0.1;

                // Both sender and event args are passed as null.
                FinishedCallback?.Invoke(null, null);
            });
        }
    }
}
