/*
 * Holds one entry of the image join preview: an optional slide id, a file path and the image
 * decoded from it. Each property raises a change notification when set through it.
 */
using MvvmCross.ViewModels;
using System;

namespace garriTra.Plugins.JoinImages.Model
{
    public class PreviewItem : MvxNotifyPropertyChanged, ICloneable
    {
        private string mFilePath;

        private System.Windows.Media.Imaging.BitmapSource mImage;

        private int mSlideId;

        public PreviewItem(System.Windows.Media.Imaging.BitmapSource image)
        {
            this.mImage = image;
        }

        public PreviewItem(int slideId, string filePath)
        {
            this.mSlideId = slideId;
            this.mFilePath = filePath;

            // The file is read only once, here; if loading or converting throws, the exception is
            // swallowed and Image stays null, so users of this item must handle a missing image.
            try
            {
                using var bitmap = garriTra.Helpers.ImageHelper.BitmapHelper.FromFile(this.mFilePath);
                mImage = garriTra.Helpers.ImageHelper.BitmapHelper.ToBitmapSource(bitmap);
            }
            catch (Exception)
            {
                // Ignore
            }
        }

        public int SlideId { get => mSlideId; set => SetProperty(ref mSlideId, value); }

        public string FilePath { get => mFilePath; set => SetProperty(ref mFilePath, value); }

        public System.Windows.Media.Imaging.BitmapSource Image { get => mImage; set => SetProperty(ref mImage, value); }

        public object Clone()
        {
            // The copy is shallow: it shares the same BitmapSource instance, and setting a
            // property on it does not notify listeners of the original.
            return MemberwiseClone();
        }
    }
}
