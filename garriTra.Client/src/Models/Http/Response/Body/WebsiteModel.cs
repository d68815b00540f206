/*
 * Immutable pair of a website title and a URL, exposed through IWebsite.
 */
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class WebsiteModel: IWebsite
    {
        public WebsiteModel(string title, string url)
        {
            Title = title;
            Url = url;
        }

        public string Title { get; }
        public string Url { get; }
    }
}
