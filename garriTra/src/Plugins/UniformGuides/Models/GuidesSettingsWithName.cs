/*
 * Wraps a GuidesSetting with an id, a name and a Kind, and tracks whether it differs from the last
 * saved copy. The live setting is compared by value against OldGuidesSetting, a snapshot taken at
 * construction and again on each Save.
 */
namespace garriTra.Plugins.UniformGuides.Models {
    #region Using Directives

using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Newtonsoft.Json;

    #endregion

    [DataContract]
    public class GuidesSettingsWithName : MvvmCross.ViewModels.MvxNotifyPropertyChanged {
        #region Fields

        private GuidesSetting guidesSetting;
        private string name;

        private readonly string id;
        private readonly Kind kind;

        private GuidesSetting oldGuidesSetting;

        #endregion

        #region Constructors

        public GuidesSettingsWithName() : this(id: null, kind: Kind.Custom) { }

        [JsonConstructor]
        public GuidesSettingsWithName(string id, string name = null, Kind kind = Kind.Custom,
                                      GuidesSetting oldGuidesSetting = null) {
            // A missing id gets a fresh GUID string, so every call to the parameterless
            // constructor creates a distinct item.
            this.id = id ?? Guid.NewGuid().ToString();
            this.name = name;
            this.kind = kind;
            // The argument named oldGuidesSetting becomes the live setting, and its clone becomes
            // the snapshot, so a newly built or deserialized item reports no unsaved change.
            guidesSetting = oldGuidesSetting ?? new GuidesSetting();

            OldGuidesSetting = guidesSetting.Clone();
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public string Id {
            get => id;
        }

        [DataMember]
        public string Name {
            get => name;
            set => SetProperty(ref name, value);
        }

        [DataMember]
        public Kind Kind {
            get => kind;
        }

        public GuidesSetting GuidesSetting {
            get => guidesSetting;
            // IsSettingChanged depends on which instance is live, so replacing it raises that
            // notification too; edits inside the same GuidesSetting instance do not trigger it
            // here.
            set {
                SetProperty(ref guidesSetting, value);
                RaisePropertyChanged(nameof(IsSettingChanged));
            }
        }

        [DataMember]
        public GuidesSetting OldGuidesSetting {
            get => oldGuidesSetting;
            // Assigning the snapshot here raises no notification, unlike Save.
            set => oldGuidesSetting = value;
        }

        public bool IsSettingChanged {
            // Uses value comparison through GuidesSetting.Equals, so a setting edited back to its
            // saved values counts as unchanged.
            get => !OldGuidesSetting.Equals(guidesSetting);
        }

        public bool IsNotSaved {
            get => IsSettingChanged || OldGuidesSetting == null;
        }

        #endregion Properties

        #region Methods

        public void Save() {
            // Assigns a clone rather than the same instance, so later edits to guidesSetting do not
            // show up in OldGuidesSetting.
            OldGuidesSetting = guidesSetting.Clone();

            // Lets bindings re-read IsSettingChanged, which is now false until the next edit.
            RaisePropertyChanged(nameof(IsSettingChanged));
        }

        #endregion Methods
    }
}
