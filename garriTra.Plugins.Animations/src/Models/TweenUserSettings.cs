/*
 * A data contract of tween options: a tween count, a checkbox state and a float tween time, all
 * serializable.
 */
namespace garriTra.Plugins.Animations.Models
{
    using System.Runtime.Serialization;
    [DataContract]
    public class TweenUserSettings
    {
        [DataMember]
        public int TweensCount { get; set; }

        [DataMember]
        public bool CheckBoxTimeIsChecked { get; set; }

        [DataMember]
        public float TweenTime { get; set; }
    }
}
