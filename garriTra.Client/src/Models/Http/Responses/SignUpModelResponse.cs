/*
 * Binds the generic response wrapper's Response payload to SignUpInfoModel, overriding the base
 * property so callers get that type.
 */
using garriTra.Client.Models.Http.Responses;
using garriTra.Models;
using garriTra.Models.User.Login;
using garriTra.Models.User.Signup;

namespace garriTra.Client.Models.Http.Responses
{
    public class SignUpModelResponse : NormalHttpRespone<SignUpInfoModel>
    {
        /// <summary>
        /// 返回的数据
        /// </summary>
        public override SignUpInfoModel Response { get; set; }
    }
}
