/*
 * Writes the add-in's log through a private NLog factory to one archived file, and shows failures
 * through an injected display. Initialize must run first, because it stores the display and builds
 * the logger that every level method uses. Each level method wraps its NLog call in Invoke, so any
 * failure in logging goes to the error dialog instead of the caller. A logger that was never built
 * counts as such a failure.
 */
namespace garriTra.Logger
{
    using System;
    using System.Runtime.CompilerServices;

    using NLog;
    using NLog.Config;
    using NLog.Targets;

    using garriTra.Core;

    public static class Log
    {
        /// <summary>
        /// Null until Initialize succeeds; calls made before then fail inside Invoke and end in the
        /// error dialog.
        /// </summary>
        private static Logger logger;

        private static IErrorDisplay display;

        /// <summary>
        /// A configuration of its own, so that the add-in's other NLog set-ups keep theirs.
        /// </summary>
        private static readonly LogFactory logFactory = new LogFactory();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize(IErrorDisplay display)
        {
            // Set before the try, so the catch below can still show a dialog if building the
            // configuration fails.
            Log.display = display;

            try
            {
                var configuration = new LoggingConfiguration();

                // Archives current.log daily, at start-up and past 1,024,000 bytes, keeping at
                // most five zips; each entry's exception part covers at most one inner level.
                var fileTarget = new FileTarget("file")
                {
                    FileName = "${var:logFolder}/current.log",

                    Layout = @"${longdate} [${level}]${newline}${message}${newline}${exception:maxInnerExceptionLevel=1}",

                    ArchiveFileName = "${var:logArchiveFolder}/archive.{####}.zip",

                    ArchiveNumbering = ArchiveNumberingMode.DateAndSequence,

                    ArchiveEvery = FileArchivePeriod.Day,

                    ArchiveDateFormat = "yyyy-MM-dd",

                    ArchiveOldFileOnStartup = true,

                    ArchiveAboveSize = 1024000,

                    MaxArchiveFiles = 5
                };

                configuration.AddTarget(fileTarget);
                
                configuration.AddRule(LogLevel.Debug, LogLevel.Fatal, fileTarget);

                // Fills the ${var:...} placeholders used in the file and archive names.
                configuration.Variables["logFolder"] = ProductPaths.LogsFolder;

                configuration.Variables["logArchiveFolder"] = ProductPaths.LogArchivesFolder;

                logFactory.Configuration = configuration;

                logger = logFactory.GetCurrentClassLogger();
            }
            catch (Exception e)
            {
                // A failure here leaves logger null, so later log calls also end in the dialog
                // through Invoke.
                display?.ShowErrorDialog(e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Trace(string message, params object[] @params)
        {
            // The only rule starts at Debug, so Trace entries are not written to the file.
            Invoke(() => Log.logger.Trace(message, @params));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(Exception e, string message, bool show = false)
        {
            // The exception goes in as text from BuildExceptionInfo rather than as an NLog
            // exception, so the layout's exception part stays empty.
            Invoke(() => Log.logger.Error(e.BuildExceptionInfo(message)));
            // A shown error also opens the error window.
            if (show)
            {
                // With no display this throws inside Invoke, whose own display?. call then shows
                // nothing.
                Invoke(() => display.ShowErrorWindow(e));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Warn(string message, params object[] @params)
        {
            Invoke(() => Log.logger.Warn(message, @params));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(string message, params object[] @params)
        {
            Invoke(() => Log.logger.Info(message, @params));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Fatal(string message, params object[] @params)
        {
            Invoke(() => Log.logger.Fatal(message, @params));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Fatal(Exception e, string message)
        {
            Invoke(() => Log.logger.Fatal(e.BuildExceptionInfo(message)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Invoke(Action callback)
        {
            try
            {
                // Exceptions from the callback are caught so logging never throws to its caller;
                // the dialog appears only when a display was given.
                callback?.Invoke();
            }
            catch (Exception e)
            {
                display?.ShowErrorDialog(e);
            }
        }
    }
}
