/*
 * A data contract holding one serializable scale ratio value.
 */
namespace garriTra.Plugins.Animations.Models
{
    using System.Runtime.Serialization;
    [DataContract]
    public class ScaleTimeUserSettings
    {
        [DataMember]
        public double ScaleRatio { get; set; }
    }
}
