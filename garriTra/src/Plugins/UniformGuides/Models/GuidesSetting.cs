/*
 * Holds one set of guide measurements, each a percentage of slide size, and notifies bindings when
 * any of them changes. The six editable values are data-contract members. Alongside them are
 * read-only bounds, a step size and a display format, none serialized and none changeable after
 * construction. Equals compares the six values, Clone makes an independent snapshot, and CopyFrom
 * overwrites the values from another instance and then raises a single notification covering every
 * property.
 */
namespace garriTra.Plugins.UniformGuides.Models {
    #region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

    #endregion

    [DataContract]
    public class GuidesSetting : MvvmCross.ViewModels.MvxNotifyPropertyChanged {
        #region Fields

        private double bottomMargin;
        private double footerHeight;
        private double headerHeight;
        private double intervalMargin;
        private double sideMargin;
        private double topMargin;

        private readonly double intervalInterval;
        private readonly double footerHeightMaximum;
        private readonly double footerHeightMinimum;

        private readonly string valueStringFormat;

        private readonly double headerHeightMaximum;
        private readonly double headerHeightMinimum;

        private readonly double sideMarginMaximum;
        private readonly double sideMarginMinimum;

        private readonly double topMarginMaximum;
        private readonly double topMarginMinimum;

        private readonly double bottomMarginMaximum;
        private readonly double bottomMarginMinimum;

        private readonly double intervalMarginMaximum;
        private readonly double intervalMarginMinimum;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Omitted arguments become 0 through GetValueOrDefault, so new GuidesSetting() describes
        /// no margins, header or footer. The step, format and maximums are set here whatever
        /// arguments are passed.
        /// </summary>
        public GuidesSetting(double? headerHeight = null, double? topMargin = null, double? footerHeight = null,
                             double? bottomMargin = null, double? sideMargin = null, double? intervalMargin = null) {
            intervalInterval = 1;

            // Chooses '.' or ',' to match the current culture's decimal separator; a culture that
            // uses a period gets #0.0%.
            valueStringFormat = $"#0{(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "." ? "." : ",")}0%";

            // Upper bounds are in the same percent units as the values: the header may reach 15,
            // the footer and the margins stop at 10, and the interval stops at 5.
            headerHeightMaximum = 15;
            footerHeightMaximum = 10;

            sideMarginMaximum = 10;
            topMarginMaximum = 10;
            bottomMarginMaximum = 10;

            intervalMarginMaximum = 5;

            this.headerHeight = headerHeight.GetValueOrDefault();
            this.topMargin = topMargin.GetValueOrDefault();

            this.footerHeight = footerHeight.GetValueOrDefault();
            this.bottomMargin = bottomMargin.GetValueOrDefault();

            this.sideMargin = sideMargin.GetValueOrDefault();
            this.intervalMargin = intervalMargin.GetValueOrDefault();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The step size exposed to editors is fixed at 1.
        /// </summary>
        public double ValueInterval {
            get => intervalInterval;
        }

        public string ValueStringFormat {
            get => valueStringFormat;
        }

        [DataMember]
        public double HeaderHeight {
            get => headerHeight;
            // MvvmCross SetProperty stores the value and raises PropertyChanged only when the new
            // value differs from the old one.
            set => SetProperty(ref headerHeight, value);
        }

        public double HeaderHeightMaximum {
            get => headerHeightMaximum;
        }

        public double HeaderHeightMinimum {
            get => headerHeightMinimum;
        }

        [DataMember]
        public double FooterHeight {
            get => footerHeight;
            set => SetProperty(ref footerHeight, value);
        }

        public double FooterHeightMaximum {
            get => footerHeightMaximum;
        }

        public double FooterHeightMinimum {
            get => footerHeightMinimum;
        }

        [DataMember]
        public double SideMargin {
            get => sideMargin;
            set => SetProperty(ref sideMargin, value);
        }

        public double SideMarginMaximum {
            get => sideMarginMaximum;
        }

        public double SideMarginMinimum {
            get => sideMarginMinimum;
        }

        [DataMember]
        public double TopMargin {
            get => topMargin;
            set => SetProperty(ref topMargin, value);
        }

        public double TopMarginMaximum {
            get => topMarginMaximum;
        }

        public double TopMarginMinimum {
            get => topMarginMinimum;
        }

        [DataMember]
        public double BottomMargin {
            get => bottomMargin;
            set => SetProperty(ref bottomMargin, value);
        }

        public double BottomMarginMaximum {
            get => bottomMarginMaximum;
        }

        public double BottomMarginMinimum {
            get => bottomMarginMinimum;
        }

        [DataMember]
        public double IntervalMargin {
            get => intervalMargin;
            set => SetProperty(ref intervalMargin, value);
        }

        public double IntervalMarginMaximum {
            get => intervalMarginMaximum;
        }

        public double IntervalMarginMinimum {
            get => intervalMarginMinimum;
        }

        #endregion Properties

        /// <summary>
        /// Compares only the six editable values, using exact double equality; bounds, step and
        /// format are ignored. GuidesSettingsWithName.IsSettingChanged relies on this overload to
        /// detect unsaved edits.
        /// </summary>
        public bool Equals(GuidesSetting other) =>
                bottomMargin.Equals(other.bottomMargin) && footerHeight.Equals(other.footerHeight) &&
                headerHeight.Equals(other.headerHeight) && intervalMargin.Equals(other.intervalMargin) &&
                sideMargin.Equals(other.sideMargin) && topMargin.Equals(other.topMargin);

        #region Methods

        /// <summary>
        /// MemberwiseClone copies every field, and all of them are doubles or strings, so the
        /// copy's values stay fixed when the source is edited later.
        /// </summary>
        public GuidesSetting Clone() => (GuidesSetting)MemberwiseClone();

        /// <summary>
        /// Writes the fields directly instead of going through the setters, so no per-property
        /// notifications fire partway through; the single RaiseAllPropertiesChanged afterwards
        /// refreshes all bindings at once.
        /// </summary>
        public void CopyFrom(GuidesSetting guidesSetting) {
            headerHeight = guidesSetting.HeaderHeight;
            footerHeight = guidesSetting.FooterHeight;
            sideMargin = guidesSetting.SideMargin;
            topMargin = guidesSetting.TopMargin;
            bottomMargin = guidesSetting.BottomMargin;
            intervalMargin = guidesSetting.IntervalMargin;

            RaiseAllPropertiesChanged();
        }

        #endregion Methods
    }
}
