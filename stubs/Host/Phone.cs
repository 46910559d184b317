// Stand-in for the phone's operating system (Android), which hosts the app on a device and which
// these machines lack. It gives Xamarin.Forms what the OS gives it there: a main thread with its
// message loop, timers and the animation clock, the screen, the app's storage (the saved
// Application.Properties) and the system resources; and, as the OS does, it makes each page the
// app puts up appear. Program and the tests start the app through it.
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
        /// pages it shows.
        /// </summary>
        public static T Launch<T>(Func<T> create) where T : Application
        {
            return Run(() =>
            {
                var app = create();
                Show(app, app.MainPage);
                app.PropertyChanging += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage) && app.MainPage != null)
                    {
                        Post(((IPageController)app.MainPage).SendDisappearing);
                    }
                };
                app.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                    {
                        Show(app, app.MainPage);
                    }
                };
                app.SendStart();
                return app;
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
        /// The page appears once the main thread gets to draw it, unless the app has put another
        /// in its place by then.
        /// </summary>
        private static void Show(Application app, Page page)
        {
            Post(() =>
            {
                if (page != null && app.MainPage == page)
                {
                    ((IPageController)page).SendAppearing();
                }
            });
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
