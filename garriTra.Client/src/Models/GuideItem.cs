/*
 * Wraps one guide entry for display: the bitmap is converted once to a BitmapSource, and the
 * title, content and group width are fixed at construction. Only the margin can change later, and
 * it raises change notification through SetProperty.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using garriTra.Helpers.ImageHelper;
using MvvmCross.ViewModels;

namespace garriTra.Client.Models
{
    public class GuideItem : MvxNotifyPropertyChanged
    {
        private readonly BitmapSource _bodyImage;

        private readonly string _title;

        private readonly string _content;

        private readonly double _groupWidth;

        private Thickness _margin;

        public GuideItem(Bitmap bodyImage, string title, string content, double groupWidth, double marginValue = 0)
        {
            _bodyImage = bodyImage.ToBitmapSource();
            _title = title;
            _content = content;
            _groupWidth = groupWidth;
            SetLeftMargin(marginValue);
        }

        public BitmapSource BodyImage => _bodyImage;

        public string Title => _title;

        public string Content => _content;

        public double GroupWidth => _groupWidth;

        public Thickness Margin
        {
            get => _margin;
            set => SetProperty(ref _margin, value);
        }

        public void SetLeftMargin(double marginValue)
        {
            // Only the left edge is set, so top, right and bottom go back to zero on every call.
            Margin = new Thickness(marginValue, 0, 0, 0);
        }
    }
}
