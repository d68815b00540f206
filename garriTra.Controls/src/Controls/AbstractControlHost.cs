using System.Windows.Forms.Integration;
using garriTra.Models.Plugin;

namespace garriTra.Controls.Controls;

/// <summary>
/// Contains WPF content and provides it as a Win32 window.
/// </summary>
[System.Runtime.InteropServices.ComVisible(true)]
public class AbstractControlHost : System.Windows.Forms.UserControl, IControlHost {
    /// <summary>
    /// The host of the WPF content.
    /// </summary>
    public ElementHost ElementHost;

    /// <summary>
    /// Constructor.
    /// </summary>
    public AbstractControlHost() {
        // Builds the ElementHost in code instead of a designer file, so ElementHost is set before
        // any call to SetChild.
        InitializeComponent();
    }

    /// <summary>
    /// Sets the WPF element to render.
    /// </summary>
    /// <param name="element"></param>
    public void SetChild(System.Windows.FrameworkElement element) {
        ElementHost.Child = element;
    }

    /// <summary>
    /// Removes the element from rendering.
    /// </summary>
    public void RemoveChild() {
        // Detaches the WPF element so it can be placed in another host.
        ElementHost.Child = null;
    }

    private void InitializeComponent() {
        ElementHost = new ElementHost() {
            Dock = System.Windows.Forms.DockStyle.Fill,
            Location = new System.Drawing.Point(0, 0),
            TabStop = false,
            Size = new System.Drawing.Size(150, 150),
            Child = null,
        };
        this.SuspendLayout();
        this.Name = "CefBrowser";
        this.Controls.Add(ElementHost);
        this.ResumeLayout(false);
    }
}
