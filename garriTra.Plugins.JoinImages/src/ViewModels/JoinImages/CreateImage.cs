/*
 * View model for one preview tile. It keeps a file path and the BitmapImage loaded from it, and
 * raises change notifications through MVVM Light's Set. Setting FilePath reloads PreviewImage only
 * when the value actually changes.
 */
using GalaSoft.MvvmLight;
using garriTra.Helpers.ImageHelper;
using System.Windows.Media.Imaging;

namespace garriTra.Plugins.JoinImages.ViewModels.JoinImages
{
    public class CreateImage : ViewModelBase
    {
        public CreateImage(string filePath)
        {
            _filePath = filePath;
            _previewImage = BitmapImageHelper.BitmapFromFile(filePath);
        }

        /// <summary>
        /// When built from an image alone, FilePath stays null until it is set.
        /// </summary>
        public CreateImage(BitmapImage image)
        {
            _previewImage = image;
        }

        private string _filePath;
        public string FilePath
        {
            get => _filePath;
            set
            {
                if (Set(() => FilePath, ref _filePath, value))
                {
                    PreviewImage = BitmapImageHelper.BitmapFromFile(value);
                }
            }
        }
        private double _innerMarginValue;

        public double InnerMarginValue
        {
            get => _innerMarginValue;
            set => Set(() => InnerMarginValue, ref _innerMarginValue, value);
        }
        private BitmapImage _previewImage;

        public BitmapImage PreviewImage
        {
            get => _previewImage;
            set => Set(() => PreviewImage, ref _previewImage, value);
        }
    }
}
