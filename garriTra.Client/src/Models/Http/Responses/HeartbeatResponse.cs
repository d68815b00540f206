/*
 * Binds the generic response wrapper's Response payload to an untyped object.
 */
namespace garriTra.Client.Models.Http.Responses
{
    public class HeartbeatResponse : NormalHttpRespone<object>
    {
        /// <summary>
        /// 返回的数据
        /// </summary>
        public override object Response { get; set; }
    }
}
