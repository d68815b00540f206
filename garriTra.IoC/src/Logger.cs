/*
 * Static logging front end that writes JSON records through a private NLog factory to a rolling
 * file and can show errors to the user. The static constructor sets up the file target. Initialize
 * must then run to store the error display and create NLogger. Each log method calls NLogger
 * inside HandleException, so a failure, including a call made before Initialize, is shown in the
 * error dialog instead of reaching the caller.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

using garriTra.Core;

using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace garriTra.IoC
{
    public static class Logger
    {
        public static readonly string FileName = Path.Combine(ProductPaths.LogsFolder, "addin.log");

        private static IErrorDisplay errorDisplay;

        /// <summary>
        /// A configuration of its own, so that the add-in's other NLog set-ups keep theirs.
        /// </summary>
        private static readonly LogFactory logFactory = new LogFactory();

        static Logger()
        {
            var config = new LoggingConfiguration();
            // With DateAndSequence numbering, the {#} placeholder is filled with the yyyyMMdd date
            // and a sequence number.
            var archiveFolder = Path.Combine(ProductPaths.LogArchivesFolder, "addin-{#}.log");
            // The current file is archived each day, at startup, and once it passes 1,024,000
            // bytes, and at most five archives are kept.
            var fileTarget = new FileTarget("logfile")
            {
                FileName = FileName,
                Layout = new JsonLayout
                {
                    Attributes = {
                        new JsonAttribute("time", "${longdate}"),
                        new JsonAttribute("level", "${level}"),
                        new JsonAttribute("message", "${message}"),
                        new JsonAttribute("exception", "${exception:format=toString}"),
                    },
                    RenderEmptyObject = false
                },
                ArchiveFileName = archiveFolder,
                ArchiveNumbering = ArchiveNumberingMode.DateAndSequence,
                ArchiveEvery = FileArchivePeriod.Day,
                ArchiveDateFormat = "yyyyMMdd",
                ArchiveOldFileOnStartup = true,
                ArchiveAboveSize = 1024000,
                MaxArchiveFiles = 5,
            };
            config.AddTarget(fileTarget);
            // Trace is below this range, so Trace calls write nothing to this file.
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, fileTarget);
            // The configuration takes effect when it is assigned to the factory.
            logFactory.Configuration = config;
        }

        public static NLog.Logger NLogger { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize(IErrorDisplay errorDisplay)
        {
            // Stored before the try, so a failure while creating the logger can still be shown.
            Logger.errorDisplay = errorDisplay;
            try
            {
                // NoInlining keeps this frame on the stack, so the logger is named after this
                // class.
                NLogger = logFactory.GetCurrentClassLogger();
            }
            catch (Exception ex)
            {
                errorDisplay?.ShowErrorDialog(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Fatal(Exception exception, string message)
        {
            HandleException(() =>
            {
                NLogger.Fatal(exception, message);
                // Cancellations are logged but not shown to the user.
                if (!(exception is OperationCanceledException))
                {
                    // If showing the window throws, HandleException reports that failure through
                    // ShowErrorDialog.
                    errorDisplay.ShowErrorWindow(exception);
                }
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(Exception exception, string message, bool show = false)
        {
            HandleException(() =>
            {
                NLogger.Error(exception, message);
                // The error window appears only when show is true, and never for a cancellation.
                if (show && !(exception is OperationCanceledException))
                {
                    errorDisplay.ShowErrorWindow(exception);
                }
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Warn(string message)
        {
            HandleException(() => NLogger.Warn(message));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(string message)
        {
            HandleException(() => NLogger.Info(message));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Debug(string message)
        {
            HandleException(() => NLogger.Debug(message));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Trace(Exception exception, string message)
        {
            HandleException(() => NLogger.Trace(exception, message));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HandleException(Action action)
        {
            try
            {
                // Logging must never throw into the caller, so any exception is handled here.
                action?.Invoke();
            }
            catch (Exception ex)
            {
                // When no error display was given, the exception is dropped silently.
                errorDisplay?.ShowErrorDialog(ex);
            }
        }
    }
}
