/*
 * Two lists of content kinds, one for viewing and one for upload, filled through the marked
 * constructor.
 */
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UserPermissionsModel : IUserPermissions
    {
        [JsonConstructor]
        public UserPermissionsModel(List<ContentKind> view, List<ContentKind> upload)
        {
            View = view;
            Upload = upload;
        }

        public List<ContentKind> View { get; }

        public List<ContentKind> Upload { get; }
    }
}
