/*
 * Holds the guide presets and the editable view model that GuidesFactory reads when it places
 * guides. DefaultGuidesSetting builds five System presets, and the all-zero "None" preset leaves
 * only the centre guides. GuidesSetting keeps six percentage values plus an id, a display name and
 * a type. The setters raise change notifications through the MvvmLight base, and the DataMember
 * properties are the ones written when the object is serialised. Equality uses the id and the six
 * numbers. Both Clone overloads return a Custom copy.
 */
namespace garriTra.Plugins.UniformGuides.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;

    using GalaSoft.MvvmLight;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    using garriTra.Plugins.UniformGuides.Properties;

    public static class DefaultGuidesSetting
    {
        /// <summary>
        /// A new collection and new objects are built on each call, so a caller can edit what it
        /// gets back without changing later results. The arguments go in this order: header, top,
        /// footer, bottom, side, interval. Normal and Wide differ only in the interval, 1.5 against
        /// 2.5.
        /// </summary>
        public static ObservableCollection<GuidesSetting> Value()
        {
            return new ObservableCollection<GuidesSetting>(
                new List<GuidesSetting>
                    {
                        new GuidesSetting(
                            "None",
                            Resources.GuidesStyle_None,
                            0d,
                            0d,
                            0d,
                            0d,
                            0d,
                            0d,
                            SettingType.System),
                        new GuidesSetting(
                            "Normal",
                            Resources.GuidesStyle_Normal,
                            15,
                            0,
                            9,
                            0,
                            5.5,
                            1.5,
                            SettingType.System),
                        new GuidesSetting(
                            "Narrow",
                            Resources.GuidesStyle_Narrow,
                            10,
                            0,
                            5,
                            0,
                            2.5,
                            1,
                            SettingType.System),
                        new GuidesSetting(
                            "Moderate",
                            Resources.GuidesStyle_Moderate,
                            13,
                            0,
                            6,
                            0,
                            4,
                            1.5,
                            SettingType.System),
                        new GuidesSetting(
                            "Wide",
                            Resources.GuidesStyle_Wide,
                            15,
                            0,
                            9,
                            0,
                            5.5,
                            2.5,
                            SettingType.System)
                    });
        }
    }

    /// <summary>
    /// Only the members marked DataMember are written, so the bounds, ValueInterval and
    /// ValueStringForamt are not saved.
    /// </summary>
    [DataContract]
    public class GuidesSetting : ViewModelBase
    {
        private double bottomMargin;

        private double footerHeight;

        private double headerHeight;

        /// <summary>
        /// Set only when built or loaded; a copy with a new key must come from Clone(key,
        /// name).
        /// </summary>
        private string id;

        private double intervalMargin;

        private string name;

        private double sideMargin;

        private double topMargin;

        /// <summary>
        /// This is stored through a plain setter, so changing SettingType raises no change
        /// notification.
        /// </summary>
        private SettingType type;

        /// <summary>
        /// Needed by the serialiser, which fills Id through its private setter.
        /// </summary>
        public GuidesSetting()
        {
        }

        public GuidesSetting(string id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public GuidesSetting(
            string id,
            string name,
            double headerHeight,
            double topMargin,
            double footerHeight,
            double bottomMargin,
            double sideMargin,
            double intervalMargin,
            SettingType settingType)
        {
            // The fields are assigned directly, so building the object raises no property change
            // notifications.
            this.id = id;
            this.name = name;
            this.headerHeight = headerHeight;
            this.topMargin = topMargin;
            this.footerHeight = footerHeight;
            this.bottomMargin = bottomMargin;
            this.sideMargin = sideMargin;
            this.intervalMargin = intervalMargin;
            this.SettingType = settingType;
        }

        #region Common

        [DataMember]
        public string Id
        {
            get => this.id;
            // The private setter lets deserialisation restore Id, while other code can set it only
            // through a constructor.
            private set => this.id = value;
        }

        [DataMember]
        public string Name
        {
            get => this.name;
            set => this.Set(() => this.Name, ref this.name, value);
        }

        /// <summary>
        /// The step of 0.1 matches the one decimal place of the "f1" format.
        /// </summary>
        public double ValueInterval => 0.1;

        public string ValueStringForamt => "f1";

        #endregion

        #region Header - Footer

        [DataMember]
        public double HeaderHeight
        {
            get => this.headerHeight;
            set => this.Set(() => this.HeaderHeight, ref this.headerHeight, value);
        }

        /// <summary>
        /// The bounds are only exposed here and are not enforced by the setters. If the values stay
        /// within them, the lower header guide sits at most 10 + 15 + 5 = 30% down the slide, and
        /// the upper footer guide sits at least 75% down.
        /// </summary>
        public double MaxHeaderHeight => 15;

        public double MinHeaderHeight => 0;

        [DataMember]
        public double FooterHeight
        {
            get => this.footerHeight;
            set => this.Set(() => this.FooterHeight, ref this.footerHeight, value);
        }

        public double MaxFooterHeight => 10;

        public double MinFooterHeight => 0;

        #endregion

        #region Left - Middle - Right

        [DataMember]
        public double SideMargin
        {
            get => this.sideMargin;
            set => this.Set(() => this.SideMargin, ref this.sideMargin, value);
        }

        public double MaxSideMargin => 10;

        public double MinSideMargin => 0;

        [DataMember]
        public double TopMargin
        {
            get => this.topMargin;
            set => this.Set(() => this.TopMargin, ref this.topMargin, value);
        }

        public double MaxTopMargin => 10;

        public double MinTopMargin => 0;

        [DataMember]
        public double BottomMargin
        {
            get => this.bottomMargin;
            set => this.Set(() => this.BottomMargin, ref this.bottomMargin, value);
        }

        public double MaxBottomMargin => 10;

        public double MinBottomMargin => 0;

        [DataMember]
        public double IntervalMargin
        {
            get => this.intervalMargin;
            set => this.Set(() => this.IntervalMargin, ref this.intervalMargin, value);
        }

        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public SettingType SettingType
        {
            get => this.type;
            set => this.type = value;
        }

        public double MaxIntervalMargin => 5;

        public double MinIntervalMargin => 0;

        #endregion

        #region IEquatable<GuidesSetting>

        protected bool Equals(GuidesSetting other)
        {
            // Name and SettingType are left out, so a renamed copy, or a Custom clone with the
            // same id and numbers, still counts as equal. The caller must pass a non-null other,
            // which Equals(object) ensures.
            return string.Equals(this.id, other.Id) && this.bottomMargin.Equals(other.bottomMargin) && this.footerHeight.Equals(other.footerHeight) && this.headerHeight.Equals(other.headerHeight) && this.intervalMargin.Equals(other.intervalMargin) && this.sideMargin.Equals(other.sideMargin) && this.topMargin.Equals(other.topMargin);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The check requires the exact same runtime type, so an instance of a derived type
            // never equals a base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((GuidesSetting)obj);
        }

        public override int GetHashCode()
        {
            // Only Id feeds the hash, which agrees with Equals because equal instances share an
            // id. A null id hashes to 0.
            return this.id?.GetHashCode() ?? 0;
        }

        #endregion

        /// <summary>
        /// This gives the copy a new key and name while keeping all six values, and marks it Custom
        /// even when the source is a System preset.
        /// </summary>
        public GuidesSetting Clone(string key, string name)
        {
            return new GuidesSetting(
                key,
                name,
                this.HeaderHeight,
                this.TopMargin,
                this.FooterHeight,
                this.BottomMargin,
                this.SideMargin,
                this.IntervalMargin,
                SettingType.Custom);
        }

        /// <summary>
        /// This keeps the same Id and Name, so the copy equals its source under Equals, yet
        /// SettingType is always Custom.
        /// </summary>
        public GuidesSetting Clone()
        {
            return new GuidesSetting(
                this.Id,
                this.Name,
                this.HeaderHeight,
                this.TopMargin,
                this.FooterHeight,
                this.BottomMargin,
                this.SideMargin,
                this.IntervalMargin,
                SettingType.Custom);
        }
    }
}
