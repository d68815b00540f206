/*
 * Manages a browser engine's native packages: it works out where the engine's files live, checks
 * whether every required package is present, and downloads and unpacks the missing ones from a
 * chosen mirror. Validate fills the missing-package list and the IsValid flag, and DownloadPackage
 * relies on both, so Validate must run before a download does anything. Each missing package is
 * fetched as a zip through the registered IDownloadManager into a temp cache, extracted, and
 * copied into every target folder under the engine's assemblies folder. Subclasses supply host
 * creation and disposal, and they report crashes to subscribers through RaiseCrash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Core;
using garriTra.Models.Client;
using garriTra.Models.Plugin;
using MvvmCross;

namespace garriTra.Client.Core.Browser.Engines;

/// <summary>
/// Base for concrete engines; the concrete type's name is part of both the user data path and the
/// cache path, so each subclass gets its own folders.
/// </summary>
public abstract class BrowserEngine {
    private readonly EnginePackage[] packages;

    /// <summary>
    /// Reassigned by each Validate call; it stays empty until then, so a download before validation
    /// has nothing to fetch.
    /// </summary>
    private List<EnginePackage> missingPackages;

    private readonly string userDataPath;

    private readonly string cacheFolder;

    private readonly string installDirectory;

    protected bool IsInitialized { get; set; }

    protected bool IsValid { get; set; }

    internal bool IsBootstrapperEnabled { get; }

    public abstract Task<IBrowserHost> CreateBrowserHost();

    public abstract void Dispose();

    protected BrowserEngine(EngineKind kind, EnginePackage[] packages = null,
        bool isBootstrapperEnabled = false) {
        this.Kind = kind;
        this.IsBootstrapperEnabled = isBootstrapperEnabled;

        // Falls back to 0 when no IAddin is registered, so user data and install folders then end
        // in ".0" and "0".
        var appcore = Mvx.IoCProvider.TryResolve<IAddin>(out var addin) ? addin.AppCoreVersion : 0;
        this.userDataPath = Path.Combine(ProductPaths.DataFolder,
            string.Format("garriTra.{0}.{1}", this.GetType(), appcore));
        this.cacheFolder = Path.Combine(ProductPaths.GetTempFolder(), this.GetType().ToString());
        // Nested under the per-kind assemblies folder, one subfolder per app core version.
        this.installDirectory = Path.Combine(this.GetAssembliesFolder(), appcore.ToString());

        // A null package list is treated as empty, which makes Validate succeed with nothing to
        // check.
        this.packages = packages ?? Array.Empty<EnginePackage>();
        this.missingPackages = new List<EnginePackage>();
    }

    internal string GetUserDataPath() => this.userDataPath;

    internal string GetEngineTag() => this.cacheFolder;

    internal string GetInstallDirectory() => this.installDirectory;

    public EngineKind Kind { get; }

    internal static string ResolveEngineFile(string fileName) =>
        Path.GetFullPath(Path.Combine(ProductPaths.AppDomainFolder, fileName));

    /// <summary>
    /// Engine packages are installed under the product's browser folder, one folder per engine.
    /// </summary>
    internal string GetAssembliesFolder() => Path.Combine(ProductPaths.BrowserFolder, this.Kind.ToString());

    /// <summary>
    /// The machine-wide folder, where an installer may have put the engine binaries for all users.
    /// </summary>
    internal static string ProgramDataFolder =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductInfos.Publisher, ProductInfos.Name);

    #region Validation

    /// <summary>
    /// A package counts as present when one root folder, either the app domain folder or the
    /// assemblies folder, holds every combination of target folder and file name; with 2 target
    /// folders and 3 files, all 6 paths must exist under the same root.
    /// </summary>
    public virtual Task<bool> Validate() {
        var requiredFolders = new[] { ProductPaths.AppDomainFolder, this.GetAssembliesFolder() };
        this.missingPackages = this.packages.Where(package =>
            !requiredFolders.Any(assembliesFolder =>
                package.TargetFolderNames.SelectMany(folderName => package.FileNames.Select(fileName =>
                    Path.Combine(assembliesFolder, folderName, fileName))).All(File.Exists))).ToList();

        this.IsValid = !this.missingPackages.Any();
        return Task.FromResult(this.IsValid);
    }

    public virtual async Task Initialize() {
        // Any missing package fails initialization, even when other packages are present.
        if (await this.Validate() == false) {
            throw new Exception("Not having any valid packages to use to initialize browser engine");
        }
    }

    #endregion

    #region Crash handlers

    public event EventHandler<Exception> Crashed;

    #endregion

    /// <summary>
    /// Does nothing here; engines that use a bootstrapper override it.
    /// </summary>
    public virtual async Task DownloadBootstrapper(Action<IDownloadManager.DownloadProgress> progressChanged = null,
        CancellationToken token = default) {
        await Task.CompletedTask;
    }

    public async Task DownloadPackage(PackageMirrorKind packageMirrorKind,
        Action<IDownloadManager.DownloadProgress> progressChanged = null, CancellationToken token = default) {
        // Skips all work once the last validation found nothing missing.
        if (this.IsValid) {
            return;
        }

        var exceptions = new Dictionary<string, Exception>();

        foreach (var package in missingPackages) {
            var version = package.PackageVersion;
            var appEnv = package.PackageId;
            var packageName = $"{appEnv}.{version}";
            // Only the package id, version and mirror kind shape the URL; one mirror lowercases
            // both the id and the file name, and an unknown mirror kind throws before anything is
            // downloaded.
            var url = packageMirrorKind switch {
                PackageMirrorKind.NuGet =>
                    $"https://nuget.cdn.azure.cn/v3-flatcontainer/{appEnv}/{version}/{packageName}.zip",
                PackageMirrorKind.HuaweiCloud =>
                    $"https://mirrors.huaweicloud.com/repository/nuget/v3/flatcontainer/{appEnv.ToLowerInvariant()}/{version}/{packageName.ToLowerInvariant()}.zip",
                PackageMirrorKind.TencentCloud =>
                    $"https://mirrors.cloud.tencent.com/nuget/repository/{appEnv}/{version}",
                PackageMirrorKind.Gitee =>
                    $"https://nuget.gitee.com/repository/{appEnv}/{version}/{packageName}.zip",
                _ => throw new ArgumentOutOfRangeException(nameof(packageMirrorKind), packageMirrorKind, null)
            };

            string onlineFile = null;
            Exception lastWebException = null;
            {
                try {
                    if (token.IsCancellationRequested) {
                        // Leaves the package loop entirely, so a cancelled run ends without error
                        // unless earlier packages recorded failures.
                        break;
                    }

                    onlineFile = await this.DownloadFile(url,
                        $"{packageName}.zip", progressChanged, token);
                } catch (Exception ex) {
                    lastWebException = ex;
                }

                if (token.IsCancellationRequested) {
                    break;
                }

                if (onlineFile == null) {
                    // A failed download with no cancellation aborts the whole method at once and
                    // discards failures recorded for earlier packages.
                    throw lastWebException;
                }
            }

            // The extract folder sits beside the zip the download manager reports, not necessarily
            // the requested path.
            var extractFolder = Path.Combine(Path.GetDirectoryName(onlineFile), packageName);
            try {
                if (Directory.Exists(extractFolder)) {
                    // Extraction throws when files already exist, so any leftover folder from an
                    // earlier attempt is removed first.
                    Directory.Delete(extractFolder, true);
                }

                ZipFile.ExtractToDirectory(onlineFile, extractFolder);
            } catch (Exception e) {
                // Failures are keyed by the downloaded zip, so a package whose copy into its
                // targets fails is still the one whose zip gets deleted at the end.
                exceptions[onlineFile] = e;
                continue;
            }

            // Assemblies folder & files
            foreach (var folderName in package.TargetFolderNames) {
                var sourceFolder = Path.Combine(extractFolder, package.SourceFolderName);
                var targetFolder = Path.Combine(this.GetAssembliesFolder(), folderName);
                try {
                    CopyDirectory(sourceFolder, targetFolder, true);
                } catch (Exception e) {
                    exceptions[onlineFile] = e;
                    // Stops copying into the remaining target folders of this package, while later
                    // packages are still processed.
                    break;
                }
            }
        }

        if (exceptions.Any()) {
            foreach (var key in exceptions.Keys) {
                // Removes the zips of the packages that failed so that a retry downloads them
                // again.
                File.Delete(key);
            }

            throw exceptions.Last().Value;
        }
    }

    internal async Task<string> DownloadFile(string url, string filename,
        Action<IDownloadManager.DownloadProgress> progressChanged = null, CancellationToken token = default) {
        var downloadFolder = Path.Combine(Path.GetTempPath(), "garriTra", "cache");
        if (!Directory.Exists(downloadFolder)) {
            Directory.CreateDirectory(downloadFolder);
        }

        var localFile = Path.Combine(downloadFolder, filename);
        // Returns the path the download manager reports; the first tuple element is ignored.
        var (_, path) = await Mvx.IoCProvider.Resolve<IDownloadManager>()
            .Download(url, localFile, (args) => progressChanged?.Invoke(args), token);
        return path;
    }

    /// <summary>
    /// Recursive copy that creates each target folder and keeps the source's file and subfolder
    /// names at every level.
    /// </summary>
    private static void CopyDirectory(string sourceFolder, string targetFolder, bool overwrite) {
        Directory.CreateDirectory(targetFolder);
        foreach (var file in Directory.GetFiles(sourceFolder)) {
            File.Copy(file, Path.Combine(targetFolder, Path.GetFileName(file)), overwrite);
        }

        foreach (var folder in Directory.GetDirectories(sourceFolder)) {
            CopyDirectory(folder, Path.Combine(targetFolder, Path.GetFileName(folder)), overwrite);
        }
    }

    #region Crash handler

    internal void RaiseCrash(Exception e) {
        // With no subscribers the crash is dropped silently.
        this.Crashed?.Invoke(this, e);
    }

    #endregion
}
