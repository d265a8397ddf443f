// Stands in for the phone's app process: each Phone loads the app, Xamarin.Forms and the
// stand-ins into a load context of its own, so that a phone starts the app as a new process
// would, with none of the static state an earlier phone in the same process left behind.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

namespace HeadlessPhone
{
    /// <summary>
    /// The headless phone for in-process use: <c>new Phone("ZalteVan", serverUrl)</c> installs and
    /// starts the app; <c>Run(command)</c> answers what happened and what the screen shows.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        readonly string project, serverUrl;
        AppProcess process;
        object handset;

        public Phone(string project, string serverUrl)
        {
            this.project = project;
            this.serverUrl = serverUrl;
            Start(null);
        }

        void Start(object stored)
        {
            process = new AppProcess();
            var type = process.LoadFromAssemblyPath(typeof(Phone).Assembly.Location).GetType("HeadlessPhone.Handset", true);
            handset = Call(() => Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { project, serverUrl, stored }, null));
        }

        /// <summary>How long a command may keep the app busy before the phone answers anyway.</summary>
        public static TimeSpan Cap { get; set; } = TimeSpan.FromSeconds(15);

        /// <summary>Runs one command (show, type, tap, tab, menu, back, answer, scan, steps, location, wait, start).</summary>
        public string Run(string command) => command.Trim() == "start" ? Restart() : (string)Invoke("Run", command);

        /// <summary>
        /// The user ends the app (its process goes) and starts it again from its icon: what the
        /// app stored on the device stays, nothing else does.
        /// </summary>
        string Restart()
        {
            var stored = Invoke("get_Stored");
            Dispose();
            Start(stored);
            return Run("show");
        }

        /// <summary>The full type name of the page the user sees.</summary>
        public string PageType => (string)Invoke("get_PageType");

        /// <summary>The last thing the phone handed to another app ("dial: ...", "open: ...", "share: ...").</summary>
        public string LastOpened => (string)Invoke("get_LastOpened");

        public void Dispose()
        {
            Invoke("Dispose");
            process.Unload();
        }

        object Invoke(string method, params object[] args)
        {
            var type = handset.GetType();
            type.GetProperty("Cap", BindingFlags.Static | BindingFlags.Public).SetValue(null, Cap);
            return Call(() => type.GetMethod(method).Invoke(handset, args));
        }

        static object Call(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    sealed class AppProcess : AssemblyLoadContext
    {
        static readonly string here = Path.GetDirectoryName(typeof(AppProcess).Assembly.Location);
        static readonly string runtime = RuntimeEnvironment.GetRuntimeDirectory();

        public AppProcess()
            : base("app on the headless phone", isCollectible: true)
        {
        }

        // The app's and the phone's own assemblies load afresh here; the runtime's are shared.
        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(here, name.Name + ".dll");
            return File.Exists(path) && !File.Exists(Path.Combine(runtime, name.Name + ".dll")) ? LoadFromAssemblyPath(path) : null;
        }
    }
}
