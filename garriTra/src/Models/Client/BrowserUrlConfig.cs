/*
 * Immutable record adding a string Url, passing Id to the BrowserIdConfig base constructor.
 */
using CefSharp;

namespace garriTra.Models.Client
{
    public record BrowserUrlConfig(string Id, string Url)
        :BrowserIdConfig(Id);
}
