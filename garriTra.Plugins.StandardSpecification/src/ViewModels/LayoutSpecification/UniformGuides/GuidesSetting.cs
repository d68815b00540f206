/*
 * Describes one guide layout as six percentage values plus an id and a display name. Changes to
 * any of them raise notifications through MVVM Light's Set. Only members marked DataMember take
 * part in data-contract serialization. The Min, Max, interval and format getters are fixed
 * constants that describe each value's allowed range and how it is shown. GuidesFactory reads the
 * six values to place the guides.
 */
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;

namespace garriTra.Plugins.StandardSpecification.ViewModels.LayoutSpecification.UniformGuides
{
    [DataContract]
    public class GuidesSetting : ViewModelBase
    {
        private double _bottomMargin;
        private double _footerHeight;
        private double _headerHeight;

        private string _id;
        private double _intervalMargin;
        private string _name;
        private double _sideMargin;
        private double _topMargin;

        public GuidesSetting()
        {
        }

        public GuidesSetting(string id, string name)
        {
            _id = id;
            _name = name;
        }

        /// <summary>
        /// The argument order differs from the field order: header height comes before top margin,
        /// and footer height before bottom margin. Swapping them moves the guides without any
        /// error.
        /// </summary>
        public GuidesSetting(string id, string name, double headerHeight, double topMargin, double footerHeight, double bottomMargin, double sideMargin, double intervalMargin)
        {
            _id = id;
            _name = name;
            _headerHeight = headerHeight;
            _topMargin = topMargin;
            _footerHeight = footerHeight;
            _bottomMargin = bottomMargin;
            _sideMargin = sideMargin;
            _intervalMargin = intervalMargin;
        }

        [DataMember]
        public string Id
        {
            set { Set(() => Id, ref _id, value); }
            get { return _id; }
        }

        [DataMember]
        public string Name
        {
            set { Set(() => Name, ref _name, value); }
            get { return _name; }
        }

        /// <summary>
        /// Step size for the percentage values, matching the single decimal shown by the format
        /// below.
        /// </summary>
        public double ValueInterval
        {
            get { return 0.1; }
        }

        public string ValueStringForamt
        {
            // A composite format with one decimal and a percent sign, so 5.5 renders as 5.5%.
            get { return "{0:0.0}%"; }
        }

        [DataMember]
        public double HeaderHeight
        {
            // Set assigns the value and raises PropertyChanged only when it differs. None of the
            // setters clamp to the Min and Max bounds.
            set { Set(() => HeaderHeight, ref _headerHeight, value); }
            get { return _headerHeight; }
        }

        /// <summary>
        /// Header height may go up to 15 percent, while the other margins stop at 10 and the
        /// interval at 5.
        /// </summary>
        public double MaxHeaderHeight
        {
            get { return 15; }
        }

        public double MinHeaderHeight
        {
            get { return 0; }
        }

        [DataMember]
        public double FooterHeight
        {
            set { Set(() => FooterHeight, ref _footerHeight, value); }
            get { return _footerHeight; }
        }

        public double MaxFooterHeight
        {
            get { return 10; }
        }

        public double MinFooterHeight
        {
            get { return 0; }
        }

        [DataMember]
        public double SideMargin
        {
            set { Set(() => SideMargin, ref _sideMargin, value); }
            get { return _sideMargin; }
        }

        public double MaxSideMargin
        {
            get { return 10; }
        }

        public double MinSideMargin
        {
            get { return 0; }
        }

        [DataMember]
        public double TopMargin
        {
            set { Set(() => TopMargin, ref _topMargin, value); }
            get { return _topMargin; }
        }

        public double MaxTopMargin
        {
            get { return 10; }
        }

        public double MinTopMargin
        {
            get { return 0; }
        }

        [DataMember]
        public double BottomMargin
        {
            set { Set(() => BottomMargin, ref _bottomMargin, value); }
            get { return _bottomMargin; }
        }

        public double MaxBottomMargin
        {
            get { return 10; }
        }

        public double MinBottomMargin
        {
            get { return 0; }
        }

        [DataMember]
        public double IntervalMargin
        {
            set { Set(() => IntervalMargin, ref _intervalMargin, value); }
            get { return _intervalMargin; }
        }

        public double MaxIntervalMargin
        {
            get { return 5; }
        }

        public double MinIntervalMargin
        {
            get { return 0; }
        }

        /// <summary>
        /// Compares the id and the six measurements but not Name. Two settings that differ only in
        /// display name count as equal.
        /// </summary>
        public bool ValueEquals(GuidesSetting other)
        {
            return _id.Equals(other.Id)
                && _bottomMargin.Equals(other._bottomMargin)
                && _footerHeight.Equals(other._footerHeight)
                && _headerHeight.Equals(other._headerHeight)
                && _intervalMargin.Equals(other._intervalMargin)
                && _sideMargin.Equals(other._sideMargin)
                && _topMargin.Equals(other._topMargin);
        }

        /// <summary>
        /// Copies the measurements under a new id and name, leaving this instance unchanged.
        /// </summary>
        public GuidesSetting Clone(string key, string name)
        {
            return new GuidesSetting(key, name, HeaderHeight, TopMargin, FooterHeight, BottomMargin, SideMargin, IntervalMargin);
        }

        public GuidesSetting Clone()
        {
            // Copies every serialized value, including Id and Name, into a separate instance.
            return new GuidesSetting(Id, Name, HeaderHeight, TopMargin, FooterHeight, BottomMargin, SideMargin, IntervalMargin);
        }
    }
}
