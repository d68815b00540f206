/*
 * Hosts a single FrameworkElement that is set with SetChild and cleared with RemoveChild.
 */
using System.Windows;

namespace garriTra.Themes.Extensions.Controls
{
    public interface IControlHost
    {
        FrameworkElement Child { get; }

        void SetChild(FrameworkElement element);

        void RemoveChild();
    }
}
