/*
 * Heartbeat request whose payload is typed as plain object.
 */
using garriTra.Client.Device;

namespace garriTra.Client.HttpModels.Requests
{
    public class HeartbeatRequest : NormalHttpRequest<object>
    {
        public override object Request { get; set; }
    }
}
