namespace garriTra.Client.Models.Http.Request.Body
{
    /// <summary>
    /// Request parameters naming a document (the help of a function) by id, where it is asked
    /// from and in which language.
    /// </summary>
    public class DocumentModel
    {
        public DocumentModel(string id, string source, string language)
        {
            Id = id;
            Source = source;
            Language = language;
        }

        public string Id { get; }

        public string Source { get; }

        public string Language { get; }
    }
}
