namespace garriTra.Plugins.Libraries.Shared
{
    /// <summary>
    /// Being a record, two configs compare equal when their file paths match.
    /// </summary>
    public record ApplyConfig(string FilePath);
}
