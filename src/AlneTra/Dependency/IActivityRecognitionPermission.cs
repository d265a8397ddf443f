using System.Threading.Tasks;
using Xamarin.Essentials;

namespace AlneTra.Dependency
{
    /// <summary>
    /// Platform permission to read the step sensor (activity recognition).
    /// </summary>
    public interface IActivityRecognitionPermission
    {
        Task<PermissionStatus> CheckStatusAsync();

        Task<PermissionStatus> RequestAsync();

        bool ShouldShowRationale();
    }
}
