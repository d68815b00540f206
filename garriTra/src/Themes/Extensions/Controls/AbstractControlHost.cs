/*
 * Hosts a WPF FrameworkElement inside a Windows Forms UserControl through an ElementHost that
 * fills it. The host and the control both start disabled with no child. Callers put content in
 * with SetChild, clear it with RemoveChild, and read it back through Child.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace garriTra.Themes.Extensions.Controls
{
    [ComVisible(true)]
    public class AbstractControlHost : UserControl, IControlHost
    {
        private readonly ElementHost elementHost;

        public AbstractControlHost()
            : base()
        {
            // The host's own Enabled is false, so enabling this control alone still leaves the
            // hosted content disabled.
            var elementHost = new ElementHost
            {
                Dock = DockStyle.Fill,
                Location = new System.Drawing.Point(0, 0),
                Enabled = false,
                Size = new System.Drawing.Size(150, 150),
                Child = null
            };
            this.elementHost = elementHost;
            this.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.elementHost);
            this.Enabled = false;
        }

        public ElementHost ElementHost
        {
            get
            {
                return this.elementHost;
            }
        }

        public FrameworkElement Child
        {
            get
            {
                // Gives null when no child is set or when the hosted element is not a
                // FrameworkElement.
                return this.elementHost.Child as FrameworkElement;
            }
        }

        public void SetChild(FrameworkElement element)
        {
            this.elementHost.Child = element;
        }

        public void RemoveChild()
        {
            this.elementHost.Child = null;
        }
    }
}
