/*
 * Bind request whose UserCode payload is assigned by the caller through Request.
 */
using garriTra.Client.Device;
using garriTra.Models.User;

namespace garriTra.Client.HttpModels.Requests
{
    public class UserBindRequest : NormalHttpRequest<UserCode>
    {
        public override UserCode Request { get; set; }
    }
}
