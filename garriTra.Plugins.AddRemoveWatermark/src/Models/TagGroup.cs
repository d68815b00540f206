/*
 * A bindable list item that pairs a tag string and its image with a checked flag; only IsChecked
 * can change after construction.
 */
using System.Windows.Media;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.AddRemoveWatermark.Models
{
    public class TagGroup : MvxViewModel
    {
        private bool _isChecked;
        private readonly string _tag;
        private readonly ImageSource _image;

        public TagGroup(string tag, ImageSource image, bool isChecked = false)
        {
            _tag = tag;
            _image = image;
            IsChecked = isChecked;
        }

        public string Tag => _tag;

        public ImageSource Image => _image;

        public bool IsChecked
        {
            get => _isChecked;
            // MvvmCross SetProperty stores the value and raises a change notification only when it
            // differs.
            set => SetProperty(ref _isChecked, value);
        }
    }
}
