// Stand-in for AddinExpress.MSO.2005 (Add-in Express): custom task panes, their factory and dock positions.
using System;
using System.Runtime.InteropServices;

namespace AddinExpress.MSO
{
    /// <summary>Where a custom task pane is docked.</summary>
    public enum ADXCTPDockPosition
    {
        ctpDockPositionLeft = 0,
        ctpDockPositionTop = 1,
        ctpDockPositionRight = 2,
        ctpDockPositionBottom = 3,
        ctpDockPositionFloating = 4
    }

    /// <summary>Which docking changes the user may make to a custom task pane.</summary>
    public enum ADXCTPDockPositionRestrict
    {
    }

    public delegate void CustomTaskPaneEvents_VisibleStateChangeEventHandler(CustomTaskPane CustomTaskPaneInst);

    public delegate void CustomTaskPaneEvents_DockPositionStateChangeEventHandler(CustomTaskPane CustomTaskPaneInst);

    /// <summary>
    /// A task pane shown beside a host window, holding a control created from its ProgId. Here it
    /// keeps its state; showing, hiding and docking raise the events a host would.
    /// </summary>
    public class CustomTaskPane
    {
        private bool _visible;
        private ADXCTPDockPosition _dockPosition = ADXCTPDockPosition.ctpDockPositionRight;

        public CustomTaskPane(string title, object contentControl, object window)
        {
            Title = title;
            ContentControl = contentControl;
            Window = window;
        }

        public string Title { get; }

        /// <summary>The control created for the pane; null when its ProgId named no class.</summary>
        public object ContentControl { get; }

        /// <summary>The host window the pane belongs to; null for the active one.</summary>
        public object Window { get; }

        public int Width { get; set; }

        public int Height { get; set; }

        public ADXCTPDockPositionRestrict DockPositionRestrict { get; set; }

        public bool IsDeleted { get; private set; }

        public bool Visible
        {
            get => _visible;
            set
            {
                ThrowIfDeleted();
                if (_visible == value)
                {
                    return;
                }
                _visible = value;
                VisibleStateChange?.Invoke(this);
            }
        }

        public ADXCTPDockPosition DockPosition
        {
            get => _dockPosition;
            set
            {
                ThrowIfDeleted();
                if (_dockPosition == value)
                {
                    return;
                }
                _dockPosition = value;
                DockPositionStateChange?.Invoke(this);
            }
        }

        public event CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;

        public event CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange;

        /// <summary>Removes the pane; it cannot be used afterwards.</summary>
        public void Delete()
        {
            if (IsDeleted)
            {
                return;
            }
            _visible = false;
            IsDeleted = true;
            (ContentControl as IDisposable)?.Dispose();
        }

        private void ThrowIfDeleted()
        {
            if (IsDeleted)
            {
                throw new InvalidOperationException("The task pane has been deleted.");
            }
        }
    }

    /// <summary>Creates custom task panes.</summary>
    public interface ICTPFactory
    {
        /// <summary>
        /// Creates a hidden pane titled <paramref name="CTPTitle"/> whose content is a new
        /// instance of the COM class registered as <paramref name="CTPAxID"/>.
        /// </summary>
        CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow);
    }

    /// <summary>
    /// The module's task pane factory. With no COM registry to ask, the content class is looked up
    /// by its <see cref="ProgIdAttribute"/> among the loaded assemblies.
    /// </summary>
    internal sealed class CTPFactory : ICTPFactory
    {
        public CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow)
        {
            if (string.IsNullOrEmpty(CTPAxID))
            {
                throw new ArgumentException("A ProgId is required.", nameof(CTPAxID));
            }
            var type = ProgIds.Find(CTPAxID, typeof(object));
            var content = type == null ? null : Activator.CreateInstance(type);
            // Type.Missing stands for "the active window".
            var window = CTPParentWindow == Type.Missing ? null : CTPParentWindow;
            return new CustomTaskPane(CTPTitle, content, window);
        }
    }

    public delegate void ADXPaneDestroy_EventHandler(object sender, object control, object inDocument);

    /// <summary>
    /// The host window that holds the add-in's panes; tells when a pane in it is destroyed.
    /// </summary>
    public class ADXHostWindow
    {
        public event ADXPaneDestroy_EventHandler ADXPaneDestroy;

        /// <summary>
        /// Host entry point: a pane holding <paramref name="control"/> in
        /// <paramref name="inDocument"/> was destroyed.
        /// </summary>
        public void DestroyPane(object control, object inDocument)
        {
            ADXPaneDestroy?.Invoke(this, control, inDocument);
        }
    }
}
