/*
 * Ties one color, wrapped as a ColorFormat, to its ColorKind and to the ShapeModel it belongs to;
 * all three are set once in the constructor and exposed read-only.
 */
using MvvmCross.ViewModels;

namespace garriTra.Plugins.UniformColor.Models
{
    public class ColorFormatModel : MvxNotifyPropertyChanged
    {
        private readonly ColorFormat _value;

        private readonly ColorKind _kind;

        private readonly ShapeModel _shape;

        public ColorFormatModel(ColorFormat value, ColorKind kind, ShapeModel shape)
        {
            _value = value;
            _kind = kind;
            _shape = shape;
        }

        /// <summary>
        /// Both interop overloads wrap their argument in ColorFormat and chain to the main
        /// constructor.
        /// </summary>
        public ColorFormatModel(Microsoft.Office.Interop.PowerPoint.ColorFormat value, ColorKind kind, ShapeModel shape) : this(new ColorFormat(value), kind, shape) { }

        public ColorFormatModel(Microsoft.Office.Core.ColorFormat value, ColorKind kind, ShapeModel shape) : this(new ColorFormat(value), kind, shape) { }

        public ColorFormat Value => _value;
        public ColorKind Kind => _kind;
        public ShapeModel Shape => _shape;
    }
}
