/*
 * Creates and configures one embedded Chromium engine and hands out browser hosts that share it.
 * Initialize runs once, guarded by IsInitialized: it sets up the library's file logging, builds
 * engine options (off-screen rendering, binaries extracted into the install directory, a user data
 * directory, a UI language taken from the current culture), then creates the engine
 * asynchronously. If the IoC container has a proxy manager, its current setting is applied and
 * every later change is re-applied through SetProxy. SetProxy maps the proxy kind to engine proxy
 * settings and installs a handler that answers proxy login prompts. CreateBrowserHost only works
 * after Initialize has created the engine.
 */
namespace garriTra.Client.Core.Browser.Engines;

using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

using garriTra.Client.Core.Browser;
using garriTra.Models.Client;
using garriTra.Models.Event;

using Microsoft.Extensions.Logging;
using MvvmCross;

using DotNetBrowser;
using DotNetBrowser.Engine;
using DotNetBrowser.Handlers;
using DotNetBrowser.Logging;
using DotNetBrowser.Net.Handlers;
using DotNetBrowser.Net.Proxy;
using DotNetBrowser.Ui;

/// <summary>
///     This class represents a dot net browser engine.
/// </summary>
public class DotNetBrowserEngine : BrowserEngine
{
    /// <summary>
    /// Executable path.
    /// </summary>
    private static readonly string ExecutablePath =
        ResolveEngineFile("Microsoft.Internal.browser_subprocess.exe");

    /// <summary>
    /// Browser engine.
    /// </summary>
    /// <value></value>
    private IEngine? engine;

    /// <summary>
    /// Proxy manager.
    /// </summary>
    /// <value></value>
    private IProxyManager? proxyManager;

    /// <summary>
    /// Registers this engine with the base class under EngineKind.DotNetBrowser.
    /// </summary>
    public DotNetBrowserEngine() : base(EngineKind.DotNetBrowser)
    {
    }

    /// <summary>
    /// Initialize engine.
    /// </summary>
    /// <returns></returns>
    public override async Task Initialize()
    {
        // IsInitialized is set only after every step below finishes, so a call that throws partway
        // leaves it false.
        if (!this.IsInitialized)
        {
            // The base class initializes before any engine-specific setup runs.
            await base.Initialize();

            var logger = Mvx.IoCProvider.Resolve<ILogger>();

            // A logger setup failure is only logged, so engine creation still goes ahead.
            try
            {
                LoggerProvider.Instance.Level = SourceLevels.Error;
                LoggerProvider.Instance.FileLoggingEnabled = true;
                LoggerProvider.Instance.OutputFile = Path.Combine(this.GetEngineTag(), "DotNetBrowser.log");
            }
            catch (Exception e)
            {
                logger.LogError(e, "Failed to init DotNetBrowser logger, ignored.");
            }

            var builder = new EngineOptions.Builder
            {
                LicenseKey = "<dotnetbrowser-license-key>",
                RenderingMode = RenderingMode.OffScreen,
                ProprietaryFeatures = ProprietaryFeatures.H264 | ProprietaryFeatures.Aac | ProprietaryFeatures.Widevine,
                BinariesExtractionOptions = new BinariesExtractionOptions(
                    true, this.GetInstallDirectory()),
                UserDataDirectory = this.GetUserDataPath(),
                ChromiumDirectory = Path.Combine(this.GetInstallDirectory(), ExecutablePath),
            };

            // Dashes become underscores, so "zh-CN" matches "zh_CN". A specific culture such as
            // "de-DE" becomes "de_DE", matches no case and falls back to EnglishUs. Only neutral
            // names like "de" select German.
            var environment = System.Globalization.CultureInfo.CurrentUICulture.Name.Replace('-', '_');
            var language = environment switch
            {
                "zh_CN" => Language.Chinese,
                "zh_TW" => Language.ChineseTaiwan,
                "de" => Language.German,
                "es" => Language.SpanishSpain,
                "fr" => Language.French,
                "ko" => Language.Korean,
                "ru" => Language.Russian,
                "ja" => Language.Japanese,
                "pt" => Language.PortugueseBrazil,
                _ => Language.EnglishUs,
            };

            builder.Language = language;

            // The engine is stored in a field that CreateBrowserHost, Dispose and SetProxy all
            // read.
            this.engine = await EngineFactory.CreateAsync(builder.Build());
            this.engine.Disposed += (_, e) =>
                logger.LogInformation("Browser engine has been disposed: {Reason}", e.ExitCode);

            // Spell checking is turned off for the default profile, which is the profile every
            // host uses.
            this.engine.Profiles.Default.SpellChecker.Enabled = false;

            // handle verify server certificate request
            this.engine.Profiles.Default.Network.VerifyCertificateHandler =
                new Handler<VerifyCertificateParameters, VerifyCertificateResponse>(
                    static _ => VerifyCertificateResponse.Default());

#pragma warning disable CS0612
            // TryResolve leaves proxyManager null when no manager is registered, and the engine
            // then keeps its default proxy behavior.
            Mvx.IoCProvider.TryResolve(out this.proxyManager);
#pragma warning restore CS0612
            if (this.proxyManager is not null)
            {
                // Each ProxyChanged event re-runs SetProxy with the new setting. The call below
                // applies the setting that is current now.
                this.proxyManager.ProxyChanged += (_, args) => this.SetProxy(args.Value);
                this.SetProxy(this.proxyManager.CurrentSetting);
            }

            this.IsInitialized = true;
        }
    }

    /// <summary>
    /// Create browser host.
    /// </summary>
    /// <returns></returns>
    public override async Task<IBrowserHost> CreateBrowserHost()
    {
        // Initialize must have completed first, because hosts cannot be built without the engine.
        if (this.engine is null)
        {
            throw new NullReferenceException(nameof(DotNetBrowserEngine.engine));
        }

        // Each call wraps the same shared engine in a new host.
        return await Task.FromResult(result: new DotNetBrowserHost(this.engine));
    }

    /// <summary>
    /// Dispose.
    /// </summary>
    public override void Dispose() => this.engine?.Dispose();

    /// <summary>
    /// Update the network proxy.
    /// </summary>
    /// <param name="setting"></param>
    private void SetProxy(IProxySetting setting)
    {
        // If the engine does not exist yet, the call does nothing.
        if (this.engine is null)
        {
            return;
        }

        var proxy = this.engine.Profiles.Default.Proxy;

        ProxySettings proxySettings;

        // A null setting gives a null kind, which falls to auto-detect below.
        var kind = setting?.Kind;
        if (kind is not null)
        {
            switch (kind)
            {
                case ProxyKind.NoProxy:
                    proxySettings = new DirectProxySettings();
                    break;
                case ProxyKind.SystemProxy:
                    proxySettings = new SystemProxySettings();
                    break;
                case ProxyKind.ManualProxy:
                    proxySettings = new CustomProxySettings(
                        string.Format("http={0}:{1};https={0}:{1}", setting.Ip, setting.Port),
                        "ws://;wss://");
                    break;
                // Any other kind uses auto-detection, the same as a null setting.
                default:
                    proxySettings = new AutoDetectProxySettings();
                    break;
            }
        }
        else
        {
            proxySettings = new AutoDetectProxySettings();
        }

        proxy.Settings = proxySettings;

        // The handler is replaced on every call and captures this setting, so the credentials
        // always belong to the latest proxy configuration.
        this.engine.Profiles.Default.Network.AuthenticateHandler =
            new Handler<AuthenticateParameters, AuthenticateResponse>(
                (parameters) =>
                {
                    // Only proxy challenges under a manual proxy get the stored user and password.
                    // Server login prompts, and prompts under any other proxy kind, are cancelled.
                    if (parameters.IsProxy && setting?.Kind == ProxyKind.ManualProxy)
                    {
                        return AuthenticateResponse.Continue(setting.User, setting.Password);
                    }
                    else
                    {
                        return AuthenticateResponse.Cancel();
                    }
                });
    }
}
