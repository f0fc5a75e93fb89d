// Stands in for the phone's platform under MAUI on net10.0, where the platform parts throw
// NotImplementedInReferenceAssemblyException: its main thread (Dispatcher, MainThread, await) and the
// device services the app calls (Preferences, SecureStorage, Connectivity, AppInfo, DeviceInfo,
// DeviceDisplay, Launcher, Browser, Geolocation, Geocoding, FileSystem, PhoneDialer, Email), kept in
// memory and installed through the internal SetDefault / SetCurrent that MAUI's platforms call, and
// the platform's named font sizes (Android's), which XAML's FontSize="Large" reads.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace DALSALIN.Host;

/// <summary>The phone's main thread: what the dispatcher, MainThread and await post runs while the host pumps it.</summary>
public sealed class MainLoop : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<Action> queue = new();
    Thread thread;
    int running;

    public Action<Exception> Crashed { get; set; }

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    public bool Dispatch(Action action)
    {
        queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new DispatcherTimer(this);

    public IDispatcher GetForCurrentThread() => this;

    public override void Post(SendOrPostCallback d, object state) => Dispatch(() => d(state));

    public override void Send(SendOrPostCallback d, object state)
    {
        if (!IsDispatchRequired)
        {
            d(state);
            return;
        }
        using var done = new ManualResetEventSlim();
        Dispatch(() => { try { d(state); } finally { done.Set(); } });
        done.Wait();
    }

    public override SynchronizationContext CreateCopy() => this;

    // the app's calls to a server: how many are under way, and when the last one ended.
    int httpCalls;
    long httpEnded;

    // async void methods (event handlers, command lambdas, OnStart) report their start and end here.
    public override void OperationStarted() => Interlocked.Increment(ref running);

    public override void OperationCompleted() => Interlocked.Decrement(ref running);

    /// <summary>
    /// Runs the posted work on the calling thread until the app waits on nothing but the user:
    /// none of its calls to a server under way or just ended, no work queued for the thread pool (its
    /// continuations may come back here), and nothing posted for a moment while
    /// no async void method runs (or one waits for the user's answer), else nothing posted for 3
    /// seconds; at most 30 seconds.
    /// </summary>
    public void RunUntilIdle(Func<bool> waitingForUser)
    {
        thread = Thread.CurrentThread;
        var previous = Current;
        SetSynchronizationContext(this);
        try
        {
            var quiet = Stopwatch.StartNew();
            var total = Stopwatch.StartNew();
            HttpCalls.Start(this);
            while ((httpCalls > 0 || ThreadPool.PendingWorkItemCount > 0 || Environment.TickCount64 - httpEnded < 200 || quiet.ElapsedMilliseconds < (running == 0 || waitingForUser() ? 150 : 3000))
                && total.ElapsedMilliseconds < 30000)
            {
                if (!queue.TryTake(out var action, 20))
                {
                    continue;
                }
                try
                {
                    action();
                }
                catch (Exception ex) when (Crashed != null)
                {
                    Crashed(ex);
                }
                quiet.Restart();
            }
        }
        finally
        {
            SetSynchronizationContext(previous);
        }
    }

    /// <summary>Follows HttpClient's diagnostic events to count each main loop's calls to a server.</summary>
    sealed class HttpCalls : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        // the main loop whose work made the call: it flows with the call like any async state.
        static readonly AsyncLocal<MainLoop> owner = new();

        static HttpCalls() => DiagnosticListener.AllListeners.Subscribe(new HttpCalls());

        public static void Start(MainLoop loop) => owner.Value = loop;

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
            {
                listener.Subscribe(this);
            }
        }

        public void OnNext(KeyValuePair<string, object> value)
        {
            if (owner.Value is not { } loop)
            {
                return;
            }
            if (value.Key == "System.Net.Http.HttpRequestOut.Start")
            {
                Interlocked.Increment(ref loop.httpCalls);
            }
            else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
            {
                loop.httpEnded = Environment.TickCount64;
                Interlocked.Decrement(ref loop.httpCalls);
            }
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }

    sealed class DispatcherTimer(MainLoop loop) : IDispatcherTimer
    {
        Timer timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;
        public event EventHandler Tick;

        public void Start() =>
            timer ??= new Timer(_ => loop.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }

        void OnTick()
        {
            if (!IsRepeating)
            {
                Stop();
            }
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}

/// <summary>The device: its settings, storage, network, location and the apps it opens, in memory.</summary>
public class Device : IPreferences, ISecureStorage, IConnectivity, IAppInfo, IDeviceInfo, IDeviceDisplay, ILauncher, IBrowser,
    IGeolocation, IGeocoding, IFileSystem, IPhoneDialer, IEmail, IFontNamedSizeService
{
    readonly ConcurrentDictionary<string, object> preferences = new();
    readonly ConcurrentDictionary<string, string> secureStorage = new();
    NetworkAccess networkAccess = NetworkAccess.Internet;

    /// <summary>Folder of this install's app data and cache.</summary>
    public string Folder { get; private init; } = Path.Combine(Path.GetTempPath(), "dalsalin-phone", Guid.NewGuid().ToString("N"));

    /// <summary>Whether a fingerprint is enrolled on the device; the biometric prompt is then answered by the user.</summary>
    public bool Fingerprint
    {
        get => CrossFingerprint.Current.Availability == FingerprintAvailability.Available;
        set
        {
            CrossFingerprint.Current.Availability = value ? FingerprintAvailability.Available : FingerprintAvailability.NoFingerprint;
            CrossFingerprint.Current.AuthenticationType = value ? AuthenticationType.Fingerprint : AuthenticationType.None;
        }
    }

    /// <summary>
    /// What stays on the device from one launch of the app to the next: its preferences, secure storage and files, the
    /// fingerprint, the network and whether the app's notifications are on.
    /// </summary>
    public (ConcurrentDictionary<string, object> Preferences, ConcurrentDictionary<string, string> SecureStorage, string Folder, bool Fingerprint,
        bool Online, bool Notifications) State
    {
        get => (preferences, secureStorage, Folder, Fingerprint, networkAccess != NetworkAccess.None, Android.Runtime.DeviceState.NotificationsEnabled);
        init
        {
            (preferences, secureStorage, Folder, Fingerprint, Android.Runtime.DeviceState.NotificationsEnabled) =
                (value.Preferences, value.SecureStorage, value.Folder, value.Fingerprint, value.Notifications);
            networkAccess = value.Online ? NetworkAccess.Internet : NetworkAccess.None;
        }
    }

    /// <summary>The device's position fix; null while it has none.</summary>
    public Location Location { get; set; }

    /// <summary>What the device shows outside the app: pages, dialer, mail.</summary>
    public event Action<string> Opened;

    /// <summary>Installs this device and the main loop as MAUI's platform.</summary>
    public void Install(MainLoop mainThread)
    {
        DispatcherProvider.SetCurrent(mainThread);
        // The app's home, where its documents folder (MyDocuments) lies: this install's folder.
        Directory.CreateDirectory(Path.Combine(Folder, "Documents"));
        Environment.SetEnvironmentVariable("HOME", Folder);
        Call(typeof(MainThread), "SetCustomImplementation", (Func<bool>)(() => !mainThread.IsDispatchRequired), (Action<Action>)(a => mainThread.Dispatch(a)));
        foreach (var type in new[] { typeof(Preferences), typeof(SecureStorage), typeof(Connectivity), typeof(AppInfo), typeof(DeviceInfo),
            typeof(DeviceDisplay), typeof(Launcher), typeof(Browser), typeof(Geolocation), typeof(Geocoding), typeof(FileSystem),
            typeof(PhoneDialer), typeof(Email) })
        {
            Call(type, type.GetMethod("SetDefault", BindingFlags.Static | BindingFlags.NonPublic) != null ? "SetDefault" : "SetCurrent", this);
        }
        DependencyService.RegisterSingleton<IFontNamedSizeService>(this);
    }

    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Caption => 12,
        NamedSize.Body or NamedSize.Subtitle => 16,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Title => 24,
        _ => 14,
    };

    static void Call(Type type, string name, params object[] args) =>
        type.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);

    // Network
    public NetworkAccess NetworkAccess
    {
        get => networkAccess;
        set
        {
            networkAccess = value;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(value, ConnectionProfiles));
        }
    }

    public IEnumerable<ConnectionProfile> ConnectionProfiles =>
        networkAccess == NetworkAccess.None ? [] : [ConnectionProfile.WiFi];

    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

    // Preferences
    static string Key(string key, string sharedName) => sharedName + "/" + key;

    public bool ContainsKey(string key, string sharedName = null) => preferences.ContainsKey(Key(key, sharedName));

    public void Remove(string key, string sharedName = null) => preferences.TryRemove(Key(key, sharedName), out _);

    public void Clear(string sharedName = null)
    {
        foreach (var key in preferences.Keys.Where(k => k.StartsWith(sharedName + "/")))
        {
            preferences.TryRemove(key, out _);
        }
    }

    public void Set<T>(string key, T value, string sharedName = null) => preferences[Key(key, sharedName)] = value;

    public T Get<T>(string key, T defaultValue, string sharedName = null) =>
        preferences.TryGetValue(Key(key, sharedName), out var value) && value is T stored ? stored : defaultValue;

    // SecureStorage
    public Task<string> GetAsync(string key) => Task.FromResult(secureStorage.TryGetValue(key, out var value) ? value : null);

    public Task SetAsync(string key, string value)
    {
        secureStorage[key] = value;
        return Task.CompletedTask;
    }

    public bool Remove(string key) => secureStorage.TryRemove(key, out _);

    public void RemoveAll() => secureStorage.Clear();

    // AppInfo: the installed package's version name is the Android runtime's.
    public string PackageName => "com.dalsalin.mobile";
    string IAppInfo.Name => "DALSALIN";
    string IAppInfo.VersionString => Android.Runtime.DeviceState.VersionName;
    Version IAppInfo.Version => Version.Parse(Android.Runtime.DeviceState.VersionName);
    public string BuildString => "1";
    public AppTheme RequestedTheme { get; set; } = AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    public void ShowSettingsUI() => Opened?.Invoke("settings of " + PackageName);

    // DeviceInfo, DeviceDisplay
    public string Model => "Pixel 8";
    public string Manufacturer => "Google";
    string IDeviceInfo.Name => "Phone";
    string IDeviceInfo.VersionString => "14";
    Version IDeviceInfo.Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Physical;
    public bool KeepScreenOn { get; set; }
    public DisplayInfo MainDisplayInfo => new(1080, 2400, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }

    // Launcher, Browser, PhoneDialer, Email
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

    public Task<bool> OpenAsync(Uri uri)
    {
        Opened?.Invoke(uri.ToString());
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        Opened?.Invoke(request.File.FullPath);
        return Task.FromResult(true);
    }

    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);

    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => OpenAsync(uri);

    public bool IsSupported => true;

    public void Open(string number) => Opened?.Invoke("tel:" + number);

    public bool IsComposeSupported => true;

    public Task ComposeAsync(EmailMessage message)
    {
        Opened?.Invoke($"mailto:{string.Join(",", message?.To ?? [])}?subject={message?.Subject}");
        return Task.CompletedTask;
    }

    // Geolocation, Geocoding: the fix the device has; addresses found by the map service, if one is set.
    /// <summary>The map service's geocoder (GET ?address= gives the places' latitude and longitude), or none.</summary>
    public Uri Geocoder { get; set; }

    public bool IsListeningForeground => false;
    public bool IsEnabled => Location != null;
    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
    public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Location);
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Location);
    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => Task.FromResult(false);
    public void StopListeningForeground() { }
    public Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude) => Task.FromResult(Enumerable.Empty<Placemark>());
    public async Task<IEnumerable<Location>> GetLocationsAsync(string address) => Geocoder == null ? [] :
        JsonSerializer.Deserialize<Location[]>(await new HttpClient().GetStringAsync(Geocoder + "?address=" + Uri.EscapeDataString(address)), JsonSerializerOptions.Web);

    // FileSystem
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(Folder, "cache")).FullName;
    public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(Folder, "files")).FullName;
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}
