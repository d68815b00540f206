/*
 * Describes one button for the welcome ribbon: an optional icon converted to a BitmapSource, a
 * size, a group number and a margin. Margin is the only property with a setter, and it raises a
 * change notification through SetProperty.
 */
using garriTra.Helpers.ImageHelper;
using MvvmCross.ViewModels;
using System.Windows;
using System.Windows.Media.Imaging;

namespace garriTra.Client.Welcome.Models
{
    public class RibbonButton : MvxNotifyPropertyChanged
    {
        private Thickness margin;
        private readonly int group;
        private readonly BitmapSource icon;
        private readonly Size size;

        public RibbonButton()
        {
            // The parameterless form gives a 12-unit margin on left and right, a 1 by 56 size, no
            // icon and group 0.
            Margin = new Thickness(12, 0, 12, 0);
            size = new Size(1, 56);
        }

        public RibbonButton(System.Drawing.Bitmap icon, Thickness margin, Size size, int group)
        {
            Margin = margin;
            this.size = size;
            this.group = group;
            // A null bitmap leaves Icon null instead of failing the conversion.
            this.icon = icon?.ToBitmapSource();
        }

        public int Group { get => group; }
        public BitmapSource Icon { get => icon; }
        public Thickness Margin { get => margin; set => SetProperty(ref margin, value); }
        public Size Size { get => size; }
    }
}
