/*
 * Holds the data for one welcome-guide item: the constructor loads a named bitmap through
 * LocalizationManager, converts it to a BitmapSource, and stores title and content keys, a group
 * width and a left margin. None of the properties has a setter, so values are fixed after
 * construction.
 */
using garriTra.Helpers.ImageHelper;
using garriTra.Themes.Core;
using MvvmCross.ViewModels;
using System.Windows;
using System.Windows.Media.Imaging;

namespace garriTra.Client.Welcome.Models
{
    public class GuideItem : MvxNotifyPropertyChanged
    {
        private readonly BitmapSource image;
        private readonly string titleKey;
        private readonly string contentKey;
        private readonly double groupWidth;
        private readonly Thickness margin;

        public GuideItem(string image, string title, string content, double groupWidth, double marginLeft = 0)
        {
            this.image = LocalizationManager.GetResource<System.Drawing.Bitmap>(image).ToBitmapSource();
            // A null title or content is stored as an empty string, so the keys are never null.
            titleKey = title ?? string.Empty;
            contentKey = content ?? string.Empty;
            this.groupWidth = groupWidth;
            // Only the left side is offset; marginLeft 20 gives Thickness(20, 0, 0, 0).
            margin = new Thickness(marginLeft, 0, 0, 0);
        }

        public BitmapSource Image { get => image; }
        public string TitleKey { get => titleKey; }
        public string ContentKey { get => contentKey; }
        public double GroupWidth { get => groupWidth; }
        public Thickness Margin { get => margin; }
    }
}
