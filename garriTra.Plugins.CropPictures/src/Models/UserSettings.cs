/*
 * Stores the user's preset kind together with the crop settings, serialized through DataContract
 * members and a JSON constructor. A missing CropSettings becomes a new one in millimeters at the
 * 30 by 50 default.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;
using MvvmCross.ViewModels;
using garriTra.Plugins.CropPictures.Models.Presets;

namespace garriTra.Plugins.CropPictures.Models
{
    [DataContract]
    public class UserSettings : MvxViewModel
    {
        /// <summary>
        /// With no arguments the preset kind defaults to Custom.
        /// </summary>
        public UserSettings() : this(PresetKind.Custom)
        { }

        [JsonConstructor]
        public UserSettings(PresetKind kind, CropSettings cropSettings = null)
        {
            Kind = kind;
            CropSettings = cropSettings ?? new CropSettings(Unit.Millimeter);
        }

        /// <summary>
        /// A plain auto-property, so unlike CropSettings it raises no change notification.
        /// </summary>
        [DataMember]
        public PresetKind Kind { get; set; }

        private CropSettings _cropSettings;

        [DataMember]
        public CropSettings CropSettings
        {
            get { return _cropSettings; }
            set { SetProperty(ref _cropSettings, value); }
        }
    }
}
