/*
 * Configures NLog once, in a static constructor that runs the first time the class is touched.
 * Info through Fatal events go to a daily JSON log file in the product logs folder, with size- and
 * day-based archiving. Fatal events that carry an exception also open an error window on the main
 * thread. The configuration is installed globally before the Microsoft.Extensions.Logging factory
 * and provider are created, so loggers from either write through it; the WPF setup hands both to
 * MvvmCross.
 */
namespace garriTra.Themes.Extensions.Mvx.Core 
{
    using Microsoft.Extensions.Logging;

    using MvvmCross;
    using MvvmCross.Base;

    using NLog;
    using NLog.Config;
    using NLog.Extensions.Logging;
    using NLog.Layouts;
    using NLog.Targets;

    using ILogger = Microsoft.Extensions.Logging.ILogger;
    using LogLevel = NLog.LogLevel;

    public static class MetroMvxLogger 
    {
        private static readonly ILoggerFactory NLogLoggerFactory;

        private static readonly ILoggerProvider NLogLoggerProvider;

        private static readonly ILogger InternalLogger;

        static MetroMvxLogger() 
        {
            var config = new LoggingConfiguration();

            var basePath = garriTra.Core.ProductPaths.LogsFolder;
            // The run of # characters marks where NLog writes the archive sequence number.
            var logFile = System.IO.Path.Combine(basePath, "logarchive.{#########}.log");
            
            var fileTarget = new FileTarget("file")
            {
                FileName = basePath + "/${shortdate}_logfile.log"
            };

            var jsonLayout = new JsonLayout();
            jsonLayout.Attributes.Add(new JsonAttribute("shortDate", "${shortDate}"));
            jsonLayout.Attributes.Add(new JsonAttribute("logger", "${logger}"));
            jsonLayout.Attributes.Add(new JsonAttribute("level", "${level:uppercase=true}"));
            jsonLayout.Attributes.Add(new JsonAttribute("message", "${message}"));
            // Time and exception fill the matching fields of the entries the logs page reads.
            jsonLayout.Attributes.Add(new JsonAttribute("time", "${longdate}"));
            jsonLayout.Attributes.Add(new JsonAttribute("exception", "${exception:format=tostring}"));
            jsonLayout.IncludeGdc = false;
            fileTarget.Layout = jsonLayout;
            fileTarget.ArchiveFileName = logFile;
            fileTarget.ArchiveNumbering = ArchiveNumberingMode.DateAndSequence;
            fileTarget.ArchiveEvery = FileArchivePeriod.Day;
            // Bytes: a day's file is archived once it passes about 1,000 KB or when the day
            // changes, and MaxArchiveFiles keeps five archives.
            fileTarget.ArchiveAboveSize = 1024000L;
            fileTarget.MaxArchiveFiles = 5;
            // Closing the file after each write, together with concurrent writes, lets several
            // processes append to the same file. AutoFlush writes every event out immediately.
            fileTarget.KeepFileOpen = false;
            fileTarget.ConcurrentWrites = true;
            fileTarget.AutoFlush = true;

            config.AddTarget(fileTarget);
            // The "*" pattern matches every logger, so Trace and Debug events are dropped
            // everywhere.
            config.AddRule(LogLevel.Info, LogLevel.Fatal, fileTarget, "*");

            var target = new ErrorWindowTarget
            {
                Name = "Metro"
            };

            config.AddTarget(target);
            config.AddRule(LogLevel.Fatal, LogLevel.Fatal, target, "*");

            LogManager.Configuration = config;

            NLogLoggerFactory = new NLogLoggerFactory();
            NLogLoggerProvider = new NLogLoggerProvider();
            // The shared logger is created with an empty name.
            InternalLogger = NLogLoggerFactory.CreateLogger(string.Empty);
        }

        internal static ILoggerFactory GetLoggerFactory()
        {
            return NLogLoggerFactory;
        }

        internal static ILoggerProvider GetLoggerProvider()
        {
            return NLogLoggerProvider;
        }

        public static ILogger Logger => InternalLogger;

        private class ErrorWindowTarget : Target 
        {
            protected override void Write(LogEventInfo logEvent)
            {
                // A Fatal event without an exception opens no window, though the file rule still
                // records it.
                if (logEvent.Exception == null)
                {
                    return;
                }

                var exception = logEvent.Exception;
                // Write runs on the logging thread, so the window is created on the main thread
                // through the dispatcher. The dispatcher must be registered in the container, and
                // the returned task is not awaited.
                Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
                {
                    var errorWindow = new garriTra.Themes.Extensions.Controls.ErrorWindow(exception);
                    errorWindow.Show();
                }, true);
            }
        }
    }
}
