namespace garriTra.Plugins.Libraries.Shared
{
    /// <summary>
    /// Type names the kind of upload, Url where the server lists them.
    /// </summary>
    public record UploadConfig(string Type = null)
    {
        public string Url { get; init; }
    }

}
