// Stands in for the device's launcher: the settings it gives the app (the project, the server the
// app talks to), then the app's start from its icon through the Android stand-in, which runs the
// head's SplashActivity and MainActivity (src/AlneTra.Droid). This is the only file of the phone
// that knows the app's own types.
using System;
using System.Reflection;
using AlneTra;
using Android.App;

namespace HeadlessPhone
{
    sealed partial class Handset
    {
        static void StartApp(string project, string serverUrl)
        {
            NApp.Project = (ProjectName)Enum.Parse(typeof(ProjectName), project, true);
            NApp.Configuration.BaseServiceEndpoint = serverUrl.TrimEnd('/') + "/";
            // The project's Startup, run by App's constructor, sets its own server; MainActivity
            // hands the app over before it starts, and the app makes its first call only once its
            // first page appears, after this.
            Host.ApplicationLoaded += app => NApp.Configuration.ApiManagerConfiguration.ApiUrl = serverUrl.TrimEnd('/');
            Host.MovedToBack += () => current?.Tell("minimized: the app went to the background");
            Host.Launch(Assembly.Load("AlneTra.Droid"));
        }

        /// <summary>The step sensor counts that many more steps.</summary>
        static string Steps(int steps)
        {
            Plugin.DeviceSensors.CrossDeviceSensors.Current.Pedometer.ReportSteps(steps);
            return null;
        }
    }
}
