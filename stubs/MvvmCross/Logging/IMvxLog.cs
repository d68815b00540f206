// Stand-in for MvvmCross: the MvvmCross log, written through Microsoft.Extensions.Logging.
using System;
using Microsoft.Extensions.Logging;

namespace MvvmCross.Logging
{
    public enum MvxLogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    public interface IMvxLog
    {
        bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
    }

    public static class MvxLogExtensions
    {
        public static void Error(this IMvxLog logger, Exception exception, string message, params object[] formatParams)
        {
            logger.Log(MvxLogLevel.Error, () => message, exception, formatParams);
        }

        public static void Info(this IMvxLog logger, string message, params object[] formatParams)
        {
            logger.Log(MvxLogLevel.Info, () => message, null, formatParams);
        }

        public static void Fatal(this IMvxLog logger, Exception exception, string message, params object[] formatParams)
        {
            logger.Log(MvxLogLevel.Fatal, () => message, exception, formatParams);
        }
    }

    /// <summary>
    /// The IMvxLog that a setup registers: it writes to an ILogger.
    /// </summary>
    public class MvxLog : IMvxLog
    {
        private readonly ILogger _logger;

        public MvxLog(ILogger logger)
        {
            _logger = logger;
        }

        public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
        {
            if (_logger == null)
                return false;
            var level = logLevel switch
            {
                MvxLogLevel.Trace => LogLevel.Trace,
                MvxLogLevel.Debug => LogLevel.Debug,
                MvxLogLevel.Info => LogLevel.Information,
                MvxLogLevel.Warn => LogLevel.Warning,
                MvxLogLevel.Error => LogLevel.Error,
                _ => LogLevel.Critical
            };
            if (messageFunc == null)
                return _logger.IsEnabled(level);
            _logger.Log(level, exception, messageFunc(), formatParameters ?? Array.Empty<object>());
            return true;
        }
    }
}
