using System.ComponentModel;

namespace garriTra.Models.Content
{
    /// <summary>
    /// A file of uploaded content; the description is its key in the content's files (the key
    /// the library downloads it by).
    /// </summary>
    public enum PlaceholderType
    {
        [Description(".svg")]
        Svg
    }
}
