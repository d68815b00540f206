/*
 * Properties raise change notifications and carry a group name.
 */
using System.ComponentModel;

namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IProperty : INotifyPropertyChanged
    {
        string Group { get; }
    }

    /// <summary>
    /// The generic form adds a settable typed Value.
    /// </summary>
    public interface IProperty<T> : IProperty, INotifyPropertyChanged
    {
        T Value { get; set; }
    }
}
