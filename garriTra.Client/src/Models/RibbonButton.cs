/*
 * Bindable ribbon button data. The group, size and icon are fixed when the button is built, and
 * only the margin raises change notices. The icon is converted once, from a GDI+ bitmap to a WPF
 * BitmapSource.
 */
using ImageHelper = garriTra.Helpers.ImageHelper.BitmapHelper;
using System.Windows;
using System.Windows.Media.Imaging;
using MvvmCross.ViewModels;

namespace garriTra.Client.Models
{
    public class RibbonButton : MvxNotifyPropertyChanged
    {
        private Thickness _margin;
        private readonly int _group;
        private readonly BitmapSource _bitmap;
        private readonly Size _size;


        /// <summary>
        /// A default button has no icon, group 0, a size of 1 by 56 and side margins of 12.
        /// </summary>
        public RibbonButton()
        {
            Margin = new Thickness(12, 0, 12, 0);
            _size = new Size(1, 56);
        }

        public RibbonButton(System.Drawing.Bitmap icon, Thickness margin, Size size, int group)
        {
            Margin = margin;
            _size = size;
            _group = group;
            _bitmap = icon != null ? ImageHelper.ToBitmapSource(icon) : null;
        }

        public int Group => _group;

        public BitmapSource Icon => _bitmap;

        public Thickness Margin
        {
            get => _margin;
            set => SetProperty(ref _margin, value);
        }

        public Size Size => _size;
    }
}
