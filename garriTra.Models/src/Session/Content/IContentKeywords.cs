/*
 * Holds a sequence of keyword strings, while IContent has one Keywords string.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    public interface IContentKeywords
    {
        IEnumerable<string> Items { get; }
    }
}
