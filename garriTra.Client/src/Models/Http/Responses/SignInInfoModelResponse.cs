/*
 * Binds the generic response wrapper's Response payload to LoginInfoModel, overriding the base
 * property so callers read it typed.
 */
using garriTra.Client.Models.Http.Responses;
using garriTra.Models.User.Login;
using garriTra.Models;

namespace garriTra.Client.Models.Http.Responses
{
    public class SignInInfoModelResponse : NormalHttpRespone<LoginInfoModel>
    {
        /// <summary>
        /// 返回的数据
        /// </summary>
        public override LoginInfoModel Response { get; set; }
    }
}
