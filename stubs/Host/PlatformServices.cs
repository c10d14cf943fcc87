// Part of the stand-in phone (stubs/Host): what Xamarin.Forms' Android platform gives Device.PlatformServices,
// played on the host's UI thread. Open-URL prints the URL (the phone's browser is a device).
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MellaLio.Host;

public sealed class PlatformServices : IPlatformServices
{
    private readonly UiThread ui;

    public PlatformServices(UiThread ui) { this.ui = ui; }

    public bool IsInvokeRequired => Thread.CurrentThread != ui.Thread;
    public string RuntimePlatform => Device.Android;
    /// <summary>
    /// Always Light in this stub; the Android platform follows the system's night mode instead.
    /// </summary>
    public OSAppTheme RequestedTheme => OSAppTheme.Light;

    public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);

    public Ticker CreateTicker() => new HostTicker(ui);

    public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

    public string GetHash(string input) => GetMD5Hash(input);

    public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

    /// <summary>Android's sizes in scaled pixels.</summary>
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 14,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Body => 16,
        NamedSize.Caption => 12,
        NamedSize.Title => 24,
        NamedSize.Subtitle => 16,
        _ => 14,
    };

    public Color GetNamedColor(string name) => Color.Default;

    public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
    {
        using var client = new HttpClient();
        return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
    }

    /// <summary>
    /// Throws in this stub, where the Android platform returns the app's isolated storage.
    /// </summary>
    public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

    public void OpenUriAction(Uri uri) => Console.WriteLine($"[browser] open {uri}");

    public void StartTimer(TimeSpan interval, Func<bool> callback)
    {
        Timer timer = null;
        timer = new Timer(_ => ui.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
    }

    public void QuitApplication() => Console.WriteLine("[phone] the app quits");

    /// <summary>
    /// Always zero in this stub; on Android the native view is measured against the constraints.
    /// </summary>
    public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

    private sealed class HostTicker : Ticker
    {
        private readonly UiThread ui;
        private Timer timer;

        public HostTicker(UiThread ui) { this.ui = ui; }

        protected override void EnableTimer() => timer = new Timer(_ => ui.Post(__ => SendSignals(), null), null, 0, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }
}

/// <summary>The system styles Android hands to Application.</summary>
public sealed class SystemResourcesProvider : ISystemResourcesProvider
{
    public IResourceDictionary GetSystemResources() => new ResourceDictionary();
}
