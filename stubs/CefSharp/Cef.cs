// Stand-in for CefSharp (CefSharp.Core): the global CEF runtime. No browser engine is started here.
using System;
using System.Threading.Tasks;
using CefSharp.Wpf;

namespace CefSharp
{
    /// <summary>Handles events of the browser process.</summary>
    public interface IBrowserProcessHandler
    {
    }

    /// <summary>
    /// The global CEF runtime. Initialising it only records the settings: there is no engine to
    /// start.
    /// </summary>
    public static class Cef
    {
        private static readonly object Lock = new object();

        /// <summary>True once Initialize has run.</summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>The settings passed to Initialize.</summary>
        public static CefSettings Settings { get; private set; }

        /// <summary>Runs work on CEF's UI thread; here, on the thread pool.</summary>
        public static TaskFactory UIThreadTaskFactory { get; } = new TaskFactory(TaskScheduler.Default);

        /// <summary>
        /// Initialises the runtime once per process; a second call fails, as CEF allows only one.
        /// </summary>
        public static bool Initialize(CefSettings settings, bool performDependencyCheck = true, IBrowserProcessHandler browserProcessHandler = null)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            lock (Lock)
            {
                if (IsInitialized)
                {
                    throw new InvalidOperationException("CEF can only be initialized once per process.");
                }
                Settings = settings;
                IsInitialized = true;
                return true;
            }
        }

        /// <summary>Shuts the runtime down; it cannot be initialised again in this process.</summary>
        public static void Shutdown()
        {
            lock (Lock)
            {
                IsInitialized = false;
            }
        }
    }

    /// <summary>Process-wide switches of CefSharp.</summary>
    public static class CefSharpSettings
    {
        /// <summary>Whether CEF is shut down when the process exits.</summary>
        public static bool ShutdownOnExit { get; set; } = true;
    }
}
