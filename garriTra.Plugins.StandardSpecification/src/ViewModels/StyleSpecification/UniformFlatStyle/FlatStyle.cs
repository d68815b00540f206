/*
 * Base class for the flattening strategies. Each subclass sets FlatType in its constructor and
 * implements Apply for one kind of shape, which it checks for itself before changing anything.
 */
using GalaSoft.MvvmLight;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.StandardSpecification.ViewModels.StyleSpecification.UniformFlatStyle
{
    /// <summary>
    /// 统一扁平化样式的基类
    /// flatType值为："Table"、"SmartArt"、"Shape"
    /// 子类负责实现该抽象类，以提供各自扁平化实现
    /// </summary>
    public abstract class FlatStyle: ViewModelBase
    {
        private FlatType _flatType;
        public FlatType FlatType
        {
            set { Set(() => FlatType, ref _flatType, value); }
            get { return _flatType; }
        }

        /// <summary>
        /// Starts true, so every style is selected when created.
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            set { Set(() => IsSelected, ref _isSelected, value); }
            get { return _isSelected; }
        }
        protected FlatStyle()
        {
            _isSelected = true;
        }

        public abstract void Apply(Shape shape);
    }
}
