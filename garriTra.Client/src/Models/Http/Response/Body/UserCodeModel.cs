/*
 * Immutable wrapper for one code string, set by Newtonsoft.Json through the constructor.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UserCodeModel
    {

        private readonly string _code;
        
        [JsonConstructor]
        public UserCodeModel(string code)
        {
            this._code = code;
        }

        public string Code => this._code;

    }

}
