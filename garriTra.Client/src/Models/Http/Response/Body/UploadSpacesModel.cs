/*
 * Exposes a list of UploadSpaceModel as IEnumerable<IUploadSpace>, which covariance allows without
 * any conversion or copy.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using garriTra.Models.Session.Content;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UploadSpacesModel : IUploadSpaces
    {
        
        private readonly IEnumerable<IUploadSpace> _spaces;

        /// <summary>
        /// There is no JsonConstructor attribute, but as the only public constructor, this is the
        /// one Newtonsoft.Json uses.
        /// </summary>
        public UploadSpacesModel(List<UploadSpaceModel> spaces)
        {
            this._spaces = spaces;
        }

        public IEnumerable<IUploadSpace> Spaces => this._spaces;
    }
}
