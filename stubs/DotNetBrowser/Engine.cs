// Stand-in for DotNetBrowser: the engine, its options and factory. No Chromium is started: the
// engine creates browsers that keep what they are asked to load.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DotNetBrowser.Profile;
using DotNetBrowser.Ui;

namespace DotNetBrowser.Engine
{
    /// <summary>How browsers of an engine are drawn.</summary>
    public enum RenderingMode
    {
        OffScreen,
    }

    /// <summary>Proprietary codecs and plugins an engine may use.</summary>
    [Flags]
    public enum ProprietaryFeatures
    {
        H264 = 1,
        Aac = 2,
        Widevine = 4,
    }

    /// <summary>Whether, and where, the engine's binaries are extracted.</summary>
    public class BinariesExtractionOptions
    {
        public BinariesExtractionOptions(bool extractBinaries, string directory)
        {
            ExtractBinaries = extractBinaries;
            Directory = directory;
        }

        public bool ExtractBinaries { get; }

        public string Directory { get; }
    }

    /// <summary>The options an engine is created with; made by <see cref="Builder"/>.</summary>
    public sealed class EngineOptions
    {
        private EngineOptions(Builder builder)
        {
            LicenseKey = builder.LicenseKey;
            RenderingMode = builder.RenderingMode;
            ProprietaryFeatures = builder.ProprietaryFeatures;
            BinariesExtractionOptions = builder.BinariesExtractionOptions;
            UserDataDirectory = builder.UserDataDirectory;
            ChromiumDirectory = builder.ChromiumDirectory;
            Language = builder.Language;
        }

        public string LicenseKey { get; }

        public RenderingMode RenderingMode { get; }

        public ProprietaryFeatures ProprietaryFeatures { get; }

        public BinariesExtractionOptions BinariesExtractionOptions { get; }

        public string UserDataDirectory { get; }

        public string ChromiumDirectory { get; }

        public Language Language { get; }

        /// <summary>Collects the options; Build fixes them.</summary>
        public sealed class Builder
        {
            public string LicenseKey { get; set; }

            public RenderingMode RenderingMode { get; set; }

            public ProprietaryFeatures ProprietaryFeatures { get; set; }

            public BinariesExtractionOptions BinariesExtractionOptions { get; set; }

            public string UserDataDirectory { get; set; }

            public string ChromiumDirectory { get; set; }

            public Language Language { get; set; }

            public EngineOptions Build() => new EngineOptions(this);
        }
    }

    /// <summary>An engine was disposed.</summary>
    public class EngineDisposedEventArgs : EventArgs
    {
        public EngineDisposedEventArgs(int exitCode)
        {
            ExitCode = exitCode;
        }

        /// <summary>The exit code of the engine's process; 0 when it was closed normally.</summary>
        public int ExitCode { get; }
    }

    /// <summary>An engine: creates browsers that share its profiles.</summary>
    public interface IEngine : IDisposable
    {
        EngineOptions Options { get; }

        IProfiles Profiles { get; }

        bool IsDisposed { get; }

        event EventHandler<EngineDisposedEventArgs> Disposed;

        DotNetBrowser.Browser.IBrowser CreateBrowser();
    }

    /// <summary>Creates engines.</summary>
    public static class EngineFactory
    {
        public static Task<IEngine> CreateAsync(EngineOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }
            return Task.FromResult<IEngine>(new Engine(options));
        }
    }

    internal sealed class Engine : IEngine
    {
        private readonly List<DotNetBrowser.Browser.Browser> _browsers = new List<DotNetBrowser.Browser.Browser>();

        public Engine(EngineOptions options)
        {
            Options = options;
            Profiles = new Profiles();
        }

        public EngineOptions Options { get; }

        public IProfiles Profiles { get; }

        public bool IsDisposed { get; private set; }

        public event EventHandler<EngineDisposedEventArgs> Disposed;

        public DotNetBrowser.Browser.IBrowser CreateBrowser()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(nameof(IEngine));
            }
            var browser = new DotNetBrowser.Browser.Browser(this);
            lock (_browsers)
            {
                _browsers.Add(browser);
            }
            return browser;
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            DotNetBrowser.Browser.Browser[] browsers;
            lock (_browsers)
            {
                browsers = _browsers.ToArray();
                _browsers.Clear();
            }
            foreach (var browser in browsers)
            {
                browser.Dispose();
            }
            // The exit code is always 0 in this stub. The library reports the exit code of the
            // Chromium process, which need not be 0 when that process ends abnormally.
            Disposed?.Invoke(this, new EngineDisposedEventArgs(0));
        }
    }
}

namespace DotNetBrowser.Ui
{
    /// <summary>A user interface language of the engine.</summary>
    public sealed class Language
    {
        public static readonly Language Chinese = new Language("zh-CN");
        public static readonly Language ChineseTaiwan = new Language("zh-TW");
        public static readonly Language German = new Language("de");
        public static readonly Language SpanishSpain = new Language("es");
        public static readonly Language French = new Language("fr");
        public static readonly Language Korean = new Language("ko");
        public static readonly Language Russian = new Language("ru");
        public static readonly Language Japanese = new Language("ja");
        public static readonly Language PortugueseBrazil = new Language("pt-BR");
        public static readonly Language EnglishUs = new Language("en-US");

        private Language(string value)
        {
            Value = value;
        }

        /// <summary>The language code.</summary>
        public string Value { get; }

        public override string ToString() => Value;
    }
}

namespace DotNetBrowser.Logging
{
    /// <summary>The engine's logging settings.</summary>
    public sealed class LoggerProvider
    {
        private LoggerProvider()
        {
        }

        public static LoggerProvider Instance { get; } = new LoggerProvider();

        public System.Diagnostics.SourceLevels Level { get; set; } = System.Diagnostics.SourceLevels.Off;

        public bool FileLoggingEnabled { get; set; }

        public string OutputFile { get; set; }
    }
}
