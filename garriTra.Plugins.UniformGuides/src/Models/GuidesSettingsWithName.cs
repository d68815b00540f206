/*
 * Pairs a named guide style with a current GuidesSetting and a baseline copy, OldGuidesSetting, so
 * that edits can be detected and committed.
 */
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;

namespace garriTra.Plugins.UniformGuides.Models
{
    [DataContract]
    public class GuidesSettingsWithName : MvxViewModel
    {
        [JsonConstructor]
        public GuidesSettingsWithName(
            string id, string name = null, Kind kind = Kind.Custom, GuidesSetting oldGuidesSetting = null)
        {
            Id = id;
            _name = name;
            Kind = kind;
            // Only OldGuidesSetting is a DataMember, so on deserialization the stored values
            // become the current setting and, as a clone, the baseline; with no stored values,
            // both start at zero.
            _guidesSetting = oldGuidesSetting ?? new GuidesSetting();
            OldGuidesSetting = _guidesSetting.Clone();
        }

        [DataMember]
        public string Id { get; }

        #region Name

        private string _name;

        [DataMember]
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        #endregion

        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public Kind Kind { get; }

        #region GuidesSetting

        private GuidesSetting _guidesSetting;

        public GuidesSetting GuidesSetting
        {
            get => _guidesSetting;
            set
            {
                SetProperty(ref _guidesSetting, value);
                // IsSettingChanged reads _guidesSetting, so replacing that setting must also
                // refresh the flag.
                RaisePropertyChanged(nameof(IsSettingChanged));
            }
        }

        [DataMember]
        public GuidesSetting OldGuidesSetting { get; set; }

        #endregion

        public bool IsSettingChanged => !OldGuidesSetting.Equals(_guidesSetting);

        /// <summary>
        /// A style with no name counts as unsaved even when its values match the baseline.
        /// </summary>
        public bool IsNotSaved => IsSettingChanged || Name == null;

        public void Save()
        {
            // Cloning keeps the new baseline separate from the setting that is still being edited.
            OldGuidesSetting = _guidesSetting.Clone();
            RaisePropertyChanged(nameof(IsSettingChanged));
        }
    }
}
