/*
 * Exposes files as a concrete string-to-string Dictionary, so callers can change its entries.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    public interface IContentDownload
    {
        Dictionary<string, string> Files { get; }
    }
}
