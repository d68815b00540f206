/*
 * Device request whose payload is taken from DeviceUserManager.Instance.Value when the object is
 * constructed, not supplied by callers.
 */
using garriTra.Client.Device;

namespace garriTra.Client.HttpModels.Requests
{
    public class DeviceRequest : NormalHttpRequest<DeviceUserManager>
    {
        public override DeviceUserManager Request { get; set; }
        public DeviceRequest()
            : base()
        {
            Request = DeviceUserManager.Instance.Value;
        }
    }
}
