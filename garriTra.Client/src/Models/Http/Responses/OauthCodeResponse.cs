/*
 * Binds the generic response wrapper's Response payload to UserInfoResponseModel, so callers read
 * it as that type directly.
 */
using garriTra.Client.Models.Http.Responses;
using garriTra.Models;
using garriTra.Models.User.Info;

namespace garriTra.Client.Models.Http.Responses
{
    public class OauthCodeResponse : NormalHttpRespone<UserInfoResponseModel>
    {
        /// <summary>
        /// 返回的数据
        /// </summary>
        public override UserInfoResponseModel Response { get; set; }
    }
}
