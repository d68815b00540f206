using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    /// <summary>
    /// One user upload; the editable texts have setters while the kind, file and media lists are
    /// fixed.
    /// </summary>
    public interface IUpload
    {
        /// <summary>
        /// Unique Id
        /// </summary>
        string UniqueId { get; }

        /// <summary>
        /// Content type
        /// </summary>
        ContentKind Type { get; }

        /// <summary>
        /// Title
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Keywords
        /// </summary>
        string Keywords { get; set; }

        /// <summary>
        /// Tags
        /// </summary>
        List<string> Tags { get;}

        /// <summary>
        /// Author
        /// </summary>
        string Author { get; set; }

        /// <summary>
        /// Online link for author
        /// </summary>
        string Link { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Thumbnail
        /// </summary>
        string Thumbnail { get; }

        /// <summary>
        /// Gallery
        /// </summary>
        List<string> Gallery { get; }

        /// <summary>
        /// File path
        /// </summary>
        string File { get; }

        /// <summary>
        /// File size
        /// </summary>
        double Size { get; }
    }
}
