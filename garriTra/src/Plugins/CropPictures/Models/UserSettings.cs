/*
 * Pairs a preset kind with a set of crop settings, both serialized as data members. The
 * constructor turns a null kind into Custom and a missing CropSettings into a new default one
 * (Point, 30 by 50).
 */
using System.Runtime.Serialization;
using garriTra.Plugins.CropPictures.Models.Presets;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Plugins.CropPictures.Models
{
    [DataContract]
    public class UserSettings : MvxNotifyPropertyChanged
    {
        #region Dependency Properties

        [DataMember]
        public PresetKind Kind { get; set; }

        private CropSettings _cropSettings;

        [DataMember]
        public CropSettings CropSettings
        {
            get => _cropSettings;
            // Only replacing the whole CropSettings object raises a change here. Edits inside it
            // notify through the nested object.
            set => SetProperty(ref _cropSettings, value);
        }

        #endregion Dependency Properties

        [JsonConstructor]
        public UserSettings(
            PresetKind? kind,
            CropSettings cropSettings = null)
        {
            Kind = kind ?? PresetKind.Custom;
            CropSettings = cropSettings ?? new CropSettings();
        }
    }
}
