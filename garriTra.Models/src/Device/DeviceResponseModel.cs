/*
 * Holds the app key returned for a device. Json.NET fills it through the constructor marked
 * JsonConstructor, matching the appKey JSON property to the parameter by name. The parameterless
 * constructor leaves AppKey null.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace garriTra.Models.Device
{
    public class DeviceResponseModel
    {
        private readonly string _appKey;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceResponseModel()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public DeviceResponseModel(string appKey)
        {
            _appKey = appKey;
        }

        public string AppKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _appKey; }
        }
    }
}
