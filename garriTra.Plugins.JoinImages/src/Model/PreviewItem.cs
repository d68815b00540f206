/*
 * Wraps one preview image for binding, either from a ready BitmapSource or loaded from a file path
 * along with a slide id. Each of the three values raises a change notification through SetProperty
 * when it is replaced.
 */
using System;
using garriTra.Helpers.ImageHelper;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.JoinImages.Model
{
    public class PreviewItem : MvxViewModel, ICloneable
    {
        private string _filePath;

        private System.Windows.Media.Imaging.BitmapSource _image;

        private int _slideId;

        public PreviewItem(System.Windows.Media.Imaging.BitmapSource image)
        {
            _image = image;
        }

        public PreviewItem(int slideId, string filePath)
        {
            _slideId = slideId;
            _filePath = filePath;
            // A file that fails to load is swallowed, so the item still exists with its id and
            // path but Image stays null.
            try
            {
                _image = _filePath.BitmapImageFromFile();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public int SlideId
        {
            get => _slideId;
            set => SetProperty(ref _slideId, value);
        }

        public string FilePath
        {
            get => _filePath;
            set => SetProperty(ref _filePath, value);
        }

        public System.Windows.Media.Imaging.BitmapSource Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        public object Clone()
        {
            // Shallow copy: the clone shares the same BitmapSource and strings as this item.
            return MemberwiseClone();
        }
    }
}
