using System.Runtime.InteropServices;
using garriTra.Core;
using garriTra.Themes.Extensions.Controls;

namespace garriTra.Views
{
    /// <summary>
    /// The COM control PowerPoint creates as the content of each custom task pane; the presenter
    /// puts the pane's WPF view into it.
    /// </summary>
    [ComVisible(true)]
    [Guid(ControlHostRegistry.Guid)]
    [ProgId(ControlHostRegistry.ProgId)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class ControlHost : AbstractControlHost
    {
    }
}
