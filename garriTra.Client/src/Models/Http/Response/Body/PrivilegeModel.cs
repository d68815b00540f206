/*
 * One privilege entry whose constructor takes a concrete UrlIconModel, which is then exposed only
 * as IUrlIcon.
 */
using garriTra.Models.Converters;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class PrivilegeModel : IPrivilege
    {
        [JsonConstructor]
        public PrivilegeModel(string title, UrlIconModel icon)
        {
            Title = title;
            Icon = icon;
        }

        public string Title { get; }
        public IUrlIcon Icon { get; }
    }
}
