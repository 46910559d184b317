// Stand-in for the services an Android phone gives Xamarin.Forms (its platform services, the
// screen, the system resources, the app's storage); Phone.Start installs them.
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ElsaZa.Host
{
    internal class PhonePlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => Thread.CurrentThread != Phone.MainThread;

        /// <summary>
        /// This is always light here, whereas Android's services follow the phone's dark-mode
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            Phone.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new PhoneTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        /// <summary>
        /// Android's text sizes, in sp.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync(cancellationToken) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new PhoneStorage();
        }

        /// <summary>
        /// This only writes the address to the console; on Android the URI is handed to the system,
        /// which opens it in another app.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine($"Opening {uri}");
        }

        /// <summary>
        /// Calls back on the main thread every interval until the callback returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Phone.Post(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }

        /// <summary>
        /// There is no activity to finish here.
        /// </summary>
        public void QuitApplication()
        {
        }

        /// <summary>
        /// Nothing is drawn, so native controls take no room.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(0, 0));
        }
    }

    /// <summary>
    /// The animation clock: a frame every 16 ms on the main thread while animations run.
    /// </summary>
    internal class PhoneTicker : Ticker
    {
        private Timer timer;
        private int framePending;

        protected override void EnableTimer()
        {
            timer = new Timer(_ =>
            {
                if (Interlocked.Exchange(ref framePending, 1) == 0)
                {
                    Phone.Post(() =>
                    {
                        framePending = 0;
                        SendSignals();
                    });
                }
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>
    /// A 1080 x 1920 screen at 3 pixels a point.
    /// </summary>
    internal class PhoneScreen : DeviceInfo
    {
        /// <summary>
        /// These are fixed sizes, whereas Android reports the metrics of the real display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The system's resources: the app defines every resource it uses itself.
    /// </summary>
    internal class PhoneResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // This dictionary is empty, whereas on Android it holds the Device.Styles entries such
            // as TitleStyle and BodyStyle.
            return new ResourceDictionary();
        }
    }

    /// <summary>
    /// Keeps Application.Properties in a file of the app's storage, so they outlive the app.
    /// </summary>
    internal class PhoneProperties : IDeserializer
    {
        private static string FilePath => Path.Combine(Phone.StorageFolder, "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(FilePath))
            {
                foreach (var (key, value) in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                {
                    // Numbers come back as long or double, and other kinds as raw JSON text, so a
                    // stored int or DateTime changes type; the Forms deserializer keeps each
                    // value's type.
                    properties[key] = value.ValueKind switch
                    {
                        JsonValueKind.String => value.GetString(),
                        JsonValueKind.True => true,
                        JsonValueKind.False => false,
                        JsonValueKind.Number => value.TryGetInt64(out var number) ? number : value.GetDouble(),
                        _ => value.GetRawText()
                    };
                }
            }
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (typeof(PhoneProperties))
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(properties));
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The app's own files, under the storage folder.
    /// </summary>
    internal class PhoneStorage : IIsolatedStorageFile
    {
        private static string Full(string path) => Path.Combine(Phone.StorageFolder, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTime(Full(path)));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
