/*
 * Holds six guide measurements, each a percentage of slide size, as a bindable MvvmCross view
 * model. Property setters go through SetProperty, so views get change notifications. The
 * parameterized constructor and CopyFrom write the backing fields directly. Only the six
 * measurements carry DataMember, so the bounds, step and format are not serialized. Equals, Clone
 * and CopyFrom all work on those same six values, which lets a caller keep a snapshot and compare
 * against it.
 */
using MvvmCross.ViewModels;
using System;
using System.Runtime.Serialization;
using System.Windows;

namespace garriTra.Plugins.UniformGuides.Models
{
    [DataContract]
    public class GuidesSetting : MvxViewModel
    {
        public GuidesSetting()
        {
        }

        /// <summary>
        /// Argument order is header, top, footer, bottom, side, interval; fields are set directly,
        /// so no notifications fire during construction.
        /// </summary>
        public GuidesSetting(double headerHeight, double topMargin, double footerHeight, double bottomMargin, double sideMargin, double intervalMargin)
        {
            _headerHeight = headerHeight;
            _topMargin = topMargin;
            _footerHeight = footerHeight;
            _bottomMargin = bottomMargin;
            _sideMargin = sideMargin;
            _intervalMargin = intervalMargin;
        }

        /// <summary>
        /// A fixed step of 1 and a format that shows a value of 5.5 as "5.5%".
        /// </summary>
        public double ValueInterval { get; } = 1;

        public string ValueStringFormat { get; } = "{0:0.0}%";

        #region HeaderHeight

        private double _headerHeight;

        [DataMember]
        public double HeaderHeight
        {
            get => _headerHeight;
            set => SetProperty(ref _headerHeight, value);
        }

        /// <summary>
        /// Upper bound is 15; the matching Minimum has no initializer, so it is 0, as is every
        /// other Minimum here.
        /// </summary>
        public double HeaderHeightMaximum { get; } = 15;

        public double HeaderHeightMinimum { get; }

        #endregion

        #region FooterHeight

        private double _footerHeight;

        [DataMember]
        public double FooterHeight
        {
            get => _footerHeight;
            set => SetProperty(ref _footerHeight, value);
        }

        public double FooterHeightMaximum { get; } = 10;

        public double FooterHeightMinimum { get; }

        #endregion

        #region SideMargin

        private double _sideMargin;

        [DataMember]
        public double SideMargin
        {
            get => _sideMargin;
            set => SetProperty(ref _sideMargin, value);
        }

        public double SideMarginMaximum { get; } = 10;

        public double SideMarginMinimum { get; }

        #endregion

        #region TopMargin

        private double _topMargin;

        [DataMember]
        public double TopMargin
        {
            get => _topMargin;
            set => SetProperty(ref _topMargin, value);
        }

        public double TopMarginMaximum { get; } = 10;

        public double TopMarginMinimum { get; }

        #endregion

        #region BottomMargin

        private double _bottomMargin;

        [DataMember]
        public double BottomMargin
        {
            get => _bottomMargin;
            set => SetProperty(ref _bottomMargin, value);
        }

        public double BottomMarginMaximum { get; } = 10;

        public double BottomMarginMinimum { get; }

        #endregion

        #region IntervalMargin

        private double _intervalMargin;

        [DataMember]
        public double IntervalMargin
        {
            get => _intervalMargin;
            set => SetProperty(ref _intervalMargin, value);
        }

        public double IntervalMarginMaximum { get; } = 5;

        public double IntervalMarginMinimum { get; }

        #endregion

        /// <summary>
        /// Compares only the six measurements with exact double equality, and other must not be
        /// null; this is an overload, not an override of object.Equals.
        /// </summary>
        public bool Equals(GuidesSetting other) =>
            BottomMargin.Equals(other.BottomMargin)
            && FooterHeight.Equals(other.FooterHeight)
            && HeaderHeight.Equals(other.HeaderHeight)
            && IntervalMargin.Equals(other.IntervalMargin)
            && SideMargin.Equals(other.SideMargin)
            && TopMargin.Equals(other.TopMargin);

        /// <summary>
        /// MemberwiseClone copies the six double fields, so editing the clone leaves this
        /// instance's measurements unchanged.
        /// </summary>
        public GuidesSetting Clone() => (GuidesSetting)base.MemberwiseClone();

        /// <summary>
        /// Keeps this instance, so existing bindings stay attached; after the six fields are copied
        /// it raises one notification for all properties instead of six separate ones.
        /// </summary>
        public void CopyFrom(GuidesSetting guidesSetting)
        {
            _headerHeight = guidesSetting.HeaderHeight;
            _footerHeight = guidesSetting.FooterHeight;
            _sideMargin = guidesSetting.SideMargin;
            _topMargin = guidesSetting.TopMargin;
            _bottomMargin = guidesSetting.BottomMargin;
            _intervalMargin = guidesSetting.IntervalMargin;
            RaiseAllPropertiesChanged();
        }
    }
}
