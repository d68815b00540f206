/*
 * A selectable shape name for binding lists; both properties raise PropertyChanged on change,
 * which BindingItem uses to rebuild its bound names.
 */
namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    public class ShapeName : GalaSoft.MvvmLight.ViewModelBase
    {
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }
        private bool _isSelected;

        public string Value
        {
            get { return _value; }
            set { Set(() => Value, ref _value, value); }
        }
        private string _value;
    }
}
