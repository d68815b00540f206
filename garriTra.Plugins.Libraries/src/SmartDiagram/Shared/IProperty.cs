/*
 * Base property that belongs to a named group and raises property change notifications.
 */
using System.ComponentModel;

namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IProperty : INotifyPropertyChanged
    {
        string Group { get; }
    }
}
