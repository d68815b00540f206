/*
 * Record grouping a package's id, version, file names, source folder and target folders.
 */
namespace garriTra.Client.Core.Browser.Engines;

public record EnginePackage(string[] FileNames, string PackageId, string PackageVersion, string SourceFolderName, string[] TargetFolderNames);
