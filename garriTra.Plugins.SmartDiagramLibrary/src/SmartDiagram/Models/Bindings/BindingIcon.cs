/*
 * An empty serializable view model that declares no members of its own.
 */
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;

namespace garriTra.Plugins.SmartDiagram.Models.Bindings
{
    [DataContract]
    public class BindingIcon : ViewModelBase
    {
    }
}
