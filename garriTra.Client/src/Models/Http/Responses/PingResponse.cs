/*
 * Binds the generic response wrapper's Response payload to PingModel by overriding the property
 * with that type.
 */
using garriTra.Client.Models.Http.Responses;
using garriTra.Models;
using garriTra.Models.Bundles;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Responses
{
    public class PingResponse : NormalHttpRespone<PingModel>
    {
        /// <summary>
        /// 返回的数据
        /// </summary>
        public override PingModel Response { get; set; }

    }
}
