/*
 * Immutable holder for one code string, built through its constructor.
 */
using Newtonsoft.Json;

namespace garriTra.Models.User.Login
{
    public class UserCodeModel
    {
        private readonly string _code;

        [JsonConstructor]
        public UserCodeModel(string code) => _code = code;

        public string Code => _code;
    }
}
