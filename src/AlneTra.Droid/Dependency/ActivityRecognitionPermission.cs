/*
 * Reports whether the app may use Android activity recognition, building on the Xamarin.Essentials
 * platform permission base with a single runtime permission.
 */
using Android;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.Content;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace AlneTra.Dependency
{
    public class ActivityRecognitionPermission : Permissions.BasePlatformPermission, IActivityRecognitionPermission
    {

        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
            => new[] { (Manifest.Permission.ActivityRecognition, true) };
        public override Task<PermissionStatus> CheckStatusAsync()
        {
            // API level 29 is where activity recognition became a runtime permission, so only from
            // there does the base class check the real status.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                return base.CheckStatusAsync();
            }
            // Older devices report Granted without asking the user.
            return Task.FromResult(PermissionStatus.Granted);
        }
        public override bool ShouldShowRationale() => base.ShouldShowRationale();
    }
}
