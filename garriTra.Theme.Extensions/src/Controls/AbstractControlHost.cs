using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms.Integration;

namespace garriTra.Theme.Extensions.Controls
{
    /// <summary>
    /// Exposed to COM so the classic task pane host can create it; it needs a public parameterless
    /// constructor for that.
    /// </summary>
    [ComVisible(true)]
    public class AbstractControlHost : System.Windows.Forms.UserControl, IControlHost
    {
        //
        // NOTE: AddIns must have a public, parameterless, constructor for execution to succeed.
        //
        public AbstractControlHost()
        {
            //
            // Required to support the Windows Form Designer
            //
            InitializeComponent();
        }

        #region Component Designer generated code
        /// 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// 
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ControlHost
            // 
            this.Name = "ControlHost";
            this.Controls.Add(ElementHost);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// This field initialiser runs before the constructor body, so the host already exists when
        /// InitializeComponent adds it. It fills the pane; the 150 by 150 size only applies until
        /// docking takes effect.
        /// </summary>
        private readonly System.Windows.Forms.Integration.ElementHost _elementHost = new ElementHost
        {
            Dock = System.Windows.Forms.DockStyle.Fill,
            Location = new System.Drawing.Point(0, 0),
            TabStop = false,
            Size = new System.Drawing.Size(150, 150),
            Child = null
        };

        public ElementHost ElementHost => _elementHost;

        public FrameworkElement Child => ElementHost.Child as FrameworkElement;

        /// <summary>
        /// Only one element is hosted at a time; setting a child replaces the previous one.
        /// </summary>
        public void SetChild(FrameworkElement element)
        {
            ElementHost.Child = element;
        }

        /// <summary>
        /// Clearing the child lets the pane be reused or torn down without keeping the old
        /// interface attached.
        /// </summary>
        public void RemoveChild()
        {
            ElementHost.Child = null;
        }
    }
}
