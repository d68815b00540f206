/*
 * Represents one font by name and file path, both fixed once constructed, with a selection flag
 * that bound views can toggle.
 */
namespace garriTra.Plugins.ExportFonts.Models
{
    using MvvmCross.ViewModels;

    public class FontModel : MvxViewModel
    {
        private readonly string filePath;
        private readonly string name;
        private bool isSelected;

        public FontModel(string name, string filePath)
        {
            this.name = name;
            this.filePath = filePath;
        }

        public string Name => name;

        public string FilePath => filePath;

        public bool IsSelected
        {
            get => isSelected;
            // SetProperty raises a change notification only when the new value differs from the
            // stored one.
            set => SetProperty(ref isSelected, value);
        }
    }
}
