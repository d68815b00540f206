/*
 * A slot that takes one WPF element as its child and can remove it.
 */
using System.Windows;

namespace garriTra.Models.Plugin
{
    public interface IControlHost
    {
        void SetChild(FrameworkElement element);
        void RemoveChild();
    }
}
