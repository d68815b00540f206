/*
 * Holds an angle and a color-binding type as data-contract properties; each setter uses
 * MvvmLight's Set, which raises PropertyChanged only when the value actually changes.
 */
using GalaSoft.MvvmLight;
using garriTra.Plugins.SmartDiagram.Models.Bindings;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    [DataContract]
    public class BindingItemWithColorGroupParameter : ViewModelBase
    {
        private double _angle;
        /// <summary>
        /// The DefaultValue attributes below do not assign these fields; they start at the type
        /// defaults.
        /// </summary>
        private BindingColorType _type;

        [DataMember]
        [DefaultValue(0)]
        public double Angle
        {
            get => _angle;
            set => Set(() => Angle, ref _angle, value);
        }

        [DataMember]
        [DefaultValue(BindingColorType.Fill)]
        public BindingColorType Type
        {
            get => _type;
            set => Set(() => Type, ref _type, value);
        }
    }
}
