/*
 * A website entry made of a title string and a URL string.
 */
namespace garriTra.Models.Session
{
    public interface IWebsite
    {
        string Title { get; }
        string Url { get; }
    }
}
