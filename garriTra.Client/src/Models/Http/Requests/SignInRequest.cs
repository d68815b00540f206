/*
 * Binds the generic request wrapper's Request body to LoginModel by overriding the property.
 */
using garriTra.Client.Models.Http.Responses;
using garriTra.Models.User.Login;
using garriTra.Models;

namespace garriTra.Client.Models.Http.Requests
{
    public class SignInRequest : NormalHttpRequest<LoginModel>
    {
        public override LoginModel Request { get; set; }
    }
}
