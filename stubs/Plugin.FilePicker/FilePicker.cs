// Stand-in for the Xamarin.Plugin.FilePicker package, which NuGet does not serve here: the members
// the app calls. The phone (stubs/PhoneHost) sets AskPath to ask the person for a file's path.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public FileData(string filePath)
        {
            FilePath = filePath;
            FileName = Path.GetFileName(filePath);
        }

        public string FilePath { get; }
        public string FileName { get; }
    }
}

namespace Plugin.FilePicker
{
    public class CrossFilePicker
    {
        public static CrossFilePicker Current { get; } = new CrossFilePicker();

        /// <summary>Asks for the path of a file; null or "" is a cancelled pick.</summary>
        public static Func<string, Task<string>> AskPath = title => Task.FromResult<string>(null);

        public async Task<FileData> PickFile(string[] allowedTypes = null)
        {
            var path = await AskPath("Pick a file");
            return string.IsNullOrEmpty(path) ? null : new FileData(path);
        }
    }
}
