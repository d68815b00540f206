/*
 * Typed property whose Value has type T; for example, IValueProperty uses T = double.
 */
namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IProperty<T> : IProperty, System.ComponentModel.INotifyPropertyChanged
    {
        T Value { get; set; }
    }
}
