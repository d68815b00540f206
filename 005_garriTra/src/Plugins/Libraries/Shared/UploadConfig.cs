namespace garriTra.Plugins.Libraries.Shared
{
    /// <summary>
    /// Positional record with no members, so any two instances compare equal.
    /// </summary>
    public record UploadConfig;

}
