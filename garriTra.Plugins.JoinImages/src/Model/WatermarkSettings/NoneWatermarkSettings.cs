/*
 * Marks the choice of no watermark: it carries only its kind, None by default, and passes false to
 * the base constructor.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    [DataContract]
    public class NoneWatermarkSettings : BaseWatermarkSettings
    {
        [JsonConstructor]
        public NoneWatermarkSettings(WatermarkSettingKind kind = WatermarkSettingKind.None) : base(kind, false)
        {
        }
    }
}
