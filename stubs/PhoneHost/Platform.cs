// Part of the stand-in phone: the platform services Xamarin.Forms asks a phone for, and the IDevice
// service the Android head would have registered.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IxdaTro.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    class PlatformServices : IPlatformServices
    {
        readonly UiThread ui;
        public PlatformServices(UiThread ui) { this.ui = ui; }

        public bool IsInvokeRequired => !ui.IsUiThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);
        /// <summary>
        /// This ticker never fires, so animations never advance, unlike Android, which ticks every
        /// frame.
        /// </summary>
        public Ticker CreateTicker() => new NoTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        /// <summary>
        /// Every named size is 14 here, whereas Android gives each NamedSize its own size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri);
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Xamarin.Essentials.PhoneScreen.Show("[browser] " + uri);
        public void QuitApplication() => Environment.Exit(0);
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => ui.Post(__ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null), null, interval, interval);
        }

        class NoTicker : Ticker
        {
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The IDevice service of the Android head: this machine's id, its files, storage granted.</summary>
    public class HostDevice : IDevice
    {
        public string GetIdentifier()
        {
            var id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(id))).Substring(0, 16).ToLowerInvariant();
        }

        public Task<string> GetRootPath() => Task.FromResult(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

        public Task<string> CopyRootPathFileToInternal(string filepath) => Task.FromResult(filepath);

        public string[] GetFiles(string mdpath) => Directory.GetFiles(mdpath);

        public void StartPermissionAllStorage() { }

        public bool PermissionAllStorageCheck() => true;

        public Task<string> getregid() => Task.FromResult("");

        public Task<bool> LaunchApp(string uri) => Task.FromResult(false);
    }
}
