// Stand-in for the phone's operating system (Android), which hosts the app on a device and which
// these machines lack. It gives Xamarin.Forms what the OS gives it there: a main thread with its
// message loop, timers and the animation clock, the screen, the app's storage (the saved
// Application.Properties) and the system resources; and, as the OS does, it makes the pages the
// app puts in sight appear (and those it takes out of sight disappear), and shows the app's alerts
// and action sheets until the user answers them. Program and the tests start the app through it.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ElsaZa.Host
{
    public static class Phone
    {
        private static MainLoop loop;
        private static Application app;
        private static List<Page> inSight = new List<Page>();
        private static readonly ConditionalWeakTable<Page, object> watched = new ConditionalWeakTable<Page, object>();
        private static readonly List<Dialog> dialogs = new List<Dialog>();

        /// <summary>
        /// The folder that holds the app's data on the phone.
        /// </summary>
        public static string StorageFolder { get; private set; }

        public static Thread MainThread => loop.Thread;

        /// <summary>
        /// Exceptions nobody caught on the main thread (on a phone they end the app).
        /// </summary>
        public static ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        /// <summary>
        /// Readies Xamarin.Forms to run here; the app keeps its data in storageFolder. Later calls
        /// only change the folder.
        /// </summary>
        public static void Start(string storageFolder)
        {
            StorageFolder = storageFolder;
            Directory.CreateDirectory(storageFolder);
            if (loop != null)
            {
                return;
            }

            loop = new MainLoop();
            // The platform's Forms.Init hands the app's assemblies to DependencyService; loading
            // the XAML one first lets DependencyService find its resource loader there.
            RuntimeHelpers.RunClassConstructor(typeof(Xamarin.Forms.Xaml.Extensions).TypeHandle);
            Device.PlatformServices = new PhonePlatformServices();
            Device.Info = new PhoneScreen();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
            DependencyService.Register<IDeserializer, PhoneProperties>();
            MessagingCenter.Subscribe<Page, AlertArguments>(dialogs, Page.AlertSignalName, (page, alert) =>
                Show(new Dialog(alert.Title, alert.Message, new[] { alert.Accept, alert.Cancel }, button => alert.SetResult(button == alert.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(dialogs, Page.ActionSheetSignalName, (page, sheet) =>
                Show(new Dialog(sheet.Title, null, new[] { sheet.Destruction }.Concat(sheet.Buttons).Append(sheet.Cancel), sheet.SetResult)));
        }

        /// <summary>
        /// Empties the app's storage, as uninstalling it would.
        /// </summary>
        public static void ClearStorage()
        {
            Directory.Delete(StorageFolder, true);
            Directory.CreateDirectory(StorageFolder);
        }

        /// <summary>
        /// Launches the app: creates it and sends it its start on the main thread, watching the
        /// pages it shows. A new process: the pages and dialogs of an earlier app are gone.
        /// </summary>
        public static T Launch<T>(Func<T> create) where T : Application
        {
            return Run(() =>
            {
                var created = create();
                app = created;
                inSight = new List<Page>();
                dialogs.Clear();
                created.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                    {
                        Post(Draw);
                    }
                };
                created.ModalPushed += (s, e) => Post(Draw);
                created.ModalPopped += (s, e) => Post(Draw);
                created.SendStart();
                // The first frame is drawn once the start has run.
                Post(Draw);
                return created;
            });
        }

        /// <summary>
        /// The dialog on the screen (an alert or an action sheet the app opened), or null.
        /// </summary>
        public static Dialog OpenDialog => Run(() => dialogs.LastOrDefault());

        /// <summary>
        /// The user taps a button of the dialog on the screen; the app gets the answer.
        /// </summary>
        public static void Answer(string button)
        {
            Run(() =>
            {
                var dialog = dialogs.LastOrDefault() ?? throw new InvalidOperationException("No dialog is open.");
                if (!dialog.Buttons.Contains(button))
                {
                    throw new ArgumentException($"The dialog \"{dialog.Title}\" has no button \"{button}\".");
                }
                dialogs.Remove(dialog);
                Console.WriteLine($"Answered \"{button}\"");
                dialog.Answer(button);
            });
        }

        /// <summary>
        /// The page on the screen: the top modal page, else the main page, down through its
        /// navigation stack.
        /// </summary>
        public static Page ShownPage(Application app)
        {
            var page = app.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            while (page is NavigationPage navigation && navigation.CurrentPage != null)
            {
                page = navigation.CurrentPage;
            }
            return page;
        }

        /// <summary>
        /// Runs the work on the main thread and waits for it.
        /// </summary>
        public static void Run(Action work)
        {
            Run<object>(() =>
            {
                work();
                return null;
            });
        }

        public static T Run<T>(Func<T> work)
        {
            if (Thread.CurrentThread == MainThread)
            {
                return work();
            }

            T result = default;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                loop.Post(_ =>
                {
                    try
                    {
                        result = work();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        /// <summary>
        /// Runs asynchronous work on the main thread (its awaits come back there) until it ends.
        /// </summary>
        public static Task RunAsync(Func<Task> work)
        {
            return Run(work);
        }

        /// <summary>
        /// Waits until the main thread has had nothing to do for the quiet time.
        /// </summary>
        public static void Settle(int quietMilliseconds = 300, int timeoutMilliseconds = 30000)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < timeoutMilliseconds)
            {
                if (loop.Pending == 0 && loop.IdleMilliseconds >= quietMilliseconds)
                {
                    return;
                }
                Thread.Sleep(20);
            }
            throw new TimeoutException("The app's main thread did not settle.");
        }

        internal static void Post(Action action)
        {
            loop.Post(_ => action(), null);
        }

        /// <summary>
        /// What the phone's renderers do once the main thread gets to draw: the pages now in sight
        /// are drawn (so their alerts can show); those that went out of sight get their
        /// Disappearing, those that came into sight their Appearing. A page pushed or popped on a
        /// navigation stack in sight, a modal page, a tab selected or a new main page all bring
        /// the phone here.
        /// </summary>
        private static void Draw()
        {
            var now = new List<Page>();
            for (var page = app.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
            {
                now.Add(page);
                Watch(page);
                page.IsPlatformEnabled = true;
            }
            var gone = inSight.Except(now).ToList();
            var come = now.Except(inSight).ToList();
            inSight = now;
            gone.ForEach(page => ((IPageController)page).SendDisappearing());
            come.ForEach(page => ((IPageController)page).SendAppearing());
        }

        /// <summary>
        /// Follows the navigation of a stack or of tabs that came into sight.
        /// </summary>
        private static void Watch(Page page)
        {
            if (watched.TryGetValue(page, out _))
            {
                return;
            }
            watched.Add(page, null);
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (s, e) => Post(Draw);
                navigation.Popped += (s, e) => Post(Draw);
                navigation.PoppedToRoot += (s, e) => Post(Draw);
            }
            else if (page is MultiPage<Page> tabs)
            {
                tabs.CurrentPageChanged += (s, e) => Post(Draw);
            }
        }

        /// <summary>
        /// Shows an alert or action sheet of the app and holds it until the user answers.
        /// </summary>
        private static void Show(Dialog dialog)
        {
            dialogs.Add(dialog);
            Console.WriteLine($"Dialog \"{dialog.Title}\": {dialog.Message} [{string.Join("] [", dialog.Buttons)}]");
        }

        /// <summary>
        /// An alert or action sheet on the screen: its text and its buttons.
        /// </summary>
        public sealed class Dialog
        {
            internal Dialog(string title, string message, IEnumerable<string> buttons, Action<string> answer)
            {
                Title = title;
                Message = message;
                Buttons = buttons.Where(button => button != null).ToList();
                Answer = answer;
            }

            public string Title { get; }

            public string Message { get; }

            public IReadOnlyList<string> Buttons { get; }

            internal Action<string> Answer { get; }
        }

        /// <summary>
        /// The main thread: runs what is posted to it, one at a time, and is the synchronization
        /// context of what runs there, so awaits started on it come back to it.
        /// </summary>
        private sealed class MainLoop : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback Work, object State)> queue =
                new BlockingCollection<(SendOrPostCallback, object)>();
            private readonly Stopwatch idle = Stopwatch.StartNew();
            private int pending;

            public MainLoop()
            {
                Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                Thread.Start();
            }

            public Thread Thread { get; }

            public int Pending => Volatile.Read(ref pending);

            public long IdleMilliseconds
            {
                get
                {
                    lock (idle)
                    {
                        return idle.ElapsedMilliseconds;
                    }
                }
            }

            public override void Post(SendOrPostCallback work, object state)
            {
                Interlocked.Increment(ref pending);
                queue.Add((work, state));
            }

            public override void Send(SendOrPostCallback work, object state)
            {
                Run(() => work(state));
            }

            private void Loop()
            {
                SetSynchronizationContext(this);
                foreach (var item in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        item.Work(item.State);
                    }
                    catch (Exception e)
                    {
                        Errors.Enqueue(e);
                        Console.Error.WriteLine(e);
                    }
                    finally
                    {
                        lock (idle)
                        {
                            idle.Restart();
                        }
                        Interlocked.Decrement(ref pending);
                    }
                }
            }
        }
    }
}
