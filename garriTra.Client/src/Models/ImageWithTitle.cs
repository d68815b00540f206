using System.Drawing;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using garriTra.Helpers.ImageHelper;

namespace garriTra.Client.Models
{
    /// <summary>
    /// View model that holds an image and its caption for binding. The image is converted once, in
    /// the constructor, from a GDI+ bitmap to a WPF bitmap source.
    /// </summary>
    public class ImageWithTitle : ViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the ImageWithTitle class.
        /// </summary>
        public ImageWithTitle(Bitmap source, string title)
        {
            // WPF cannot bind a System.Drawing.Bitmap directly, so the helper converts it before
            // it is stored.
            Source = BitmapImageHelper.BitmapImageFromDrawing(source);
            Title = title;
        }
 
        private BitmapSource _source;
 
        /// <summary>
        /// Gets the Source property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public BitmapSource Source
        {
            get
            {
                return _source;
            }
 
            set
            {
                // Set raises PropertyChanged only when the new value differs from the current one.
                Set(() => Source, ref _source, value);
            }
        }

        private string _title;

        /// <summary>
        /// Gets the Title property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                Set(() => Title, ref _title, value);
            }
        }
    }
}
