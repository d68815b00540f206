/*
 * A watermark setting with no payload: it only carries the None kind to its base, so it can be
 * serialized and restored like the other settings.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    [DataContract]
    public class NoneWatermarkSettings : BaseWatermarkSettings
    {
        /// <summary>
        /// The default keeps the kind None when the constructor is called with no arguments; during
        /// deserialization, Json.NET passes the stored kind through this parameter.
        /// </summary>
        [JsonConstructor]
        public NoneWatermarkSettings(WatermarkSettingKind kind = WatermarkSettingKind.None) : base(kind)
        {
        }
    }
}
