using System.Threading.Tasks;
using Xamarin.Essentials;

namespace IxdaTro.Interface
{
    /// <summary>
    /// Implement this to manage read/writing to external storage
    /// </summary>
    public interface IReadWritePermission
    {
        Task<PermissionStatus> CheckStatusAsync();
        Task<PermissionStatus> RequestAsync();
    }
}
