// Stand-in for the phone's device APIs of Xamarin.Essentials (the NuGet package's netstandard
// build only throws off a phone): the members the app calls. What needs the person at the phone
// (file picking, sharing, the dialer, screenshots) goes through PhoneScreen, which the stand-in
// phone (stubs/PhoneHost) sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The stand-in phone's screen: what the device APIs show or ask the person.</summary>
    public static class PhoneScreen
    {
        public static Action<string> Show = text => Console.WriteLine(text);
        public static Func<string, Task<string>> AskPath = title => Task.FromResult<string>(null);
        public static Func<string> Capture = () => "";
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Connectivity
    {
        /// <summary>
        /// Always Internet, unlike Xamarin.Essentials, which reports the device's real access.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    /// <summary>Kept in a file under LocalApplicationData, so they last from one start to the next.</summary>
    public static class Preferences
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "preferences.txt");

        static Dictionary<string, string> Load()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, string>();
            return File.ReadAllLines(FilePath).Select(l => l.Split('\t'))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));
        }

        static void Save(Dictionary<string, string> values)
        {
            File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value ?? "")));
        }

        public static bool ContainsKey(string key) => Load().ContainsKey(key);

        public static string Get(string key, string defaultValue) => Load().TryGetValue(key, out var value) ? value : defaultValue;

        public static void Set(string key, string value)
        {
            var values = Load();
            // Null is saved as empty text and reads back as ""; Xamarin.Essentials removes the key
            // instead.
            values[key] = value;
            Save(values);
        }

        public static void Clear() => Save(new Dictionary<string, string>());
    }

    public struct DevicePlatform
    {
        readonly string name;
        DevicePlatform(string name) { this.name = name; }
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");
        public override string ToString() => name;
    }

    public static class DeviceInfo
    {
        public static string Manufacturer => "Stand-in";
        public static string Name => Environment.MachineName;
        public static string Model => "PhoneHost";
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class FileSystem
    {
        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "PhoneHost-cache-" + Environment.UserName)).FullName;
    }

    public class FilePickerFileType
    {
        /// <summary>
        /// The types are ignored, so any file may be picked, unlike Xamarin.Essentials.
        /// </summary>
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes) { }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }
    }

    public class FileResult
    {
        public FileResult(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
    }

    public static class FilePicker
    {
        public static async Task<FileResult> PickAsync(PickOptions options = null)
        {
            var path = await PhoneScreen.AskPath(options?.PickerTitle ?? "Pick a file");
            return string.IsNullOrEmpty(path) ? null : new FileResult(path);
        }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            PhoneScreen.Show("[share] " + request.Title + ": file " + request.File.FullPath);
            return Task.CompletedTask;
        }

        public static Task RequestAsync(ShareTextRequest request)
        {
            PhoneScreen.Show("[share] " + request.Title + ": " + request.Text);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => PhoneScreen.Show("[dialer] calling " + number);
    }

    /// <summary>The screen's text stands for its picture.</summary>
    public class ScreenshotResult
    {
        readonly string text;
        internal ScreenshotResult(string text) { this.text = text; }
        /// <summary>
        /// UTF-8 text, not the PNG Xamarin.Essentials gives.
        /// </summary>
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(new MemoryStream(Encoding.UTF8.GetBytes(text)));
    }

    public static class Screenshot
    {
        public static Task<ScreenshotResult> CaptureAsync()
        {
            PhoneScreen.Show("[screenshot] taken");
            return Task.FromResult(new ScreenshotResult(PhoneScreen.Capture()));
        }
    }
}
