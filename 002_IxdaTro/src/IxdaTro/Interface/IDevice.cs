using System.Threading.Tasks;

namespace IxdaTro.Interface
{
    public interface IDevice
    {
        string GetIdentifier();
        Task<string> GetRootPath();

        Task<string> CopyRootPathFileToInternal(string filepath);

       string [] GetFiles(string mdpath);
        void StartPermissionAllStorage();
        bool PermissionAllStorageCheck();
        Task< string> getregid();
        Task< bool> LaunchApp(string uri);
    }
}
