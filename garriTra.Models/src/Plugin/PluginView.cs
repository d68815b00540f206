using System;
using Telerik.Windows.Controls;
using AddinExpress.MSO;

namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Binds a view to the native window handle and the event arguments it was created from. All
    /// three values are fixed at construction.
    /// </summary>
    public abstract class PluginView<TView, TArgs> : IPluginView
    {
        private readonly TView _view;
        private readonly TArgs _args;
        private readonly IntPtr _hWnd;

        protected PluginView(IntPtr hWnd, TView view, TArgs args)
        {
            _hWnd = hWnd;
            _view = view;
            _args = args;
        }

        /// <summary>
        /// The view.
        /// </summary>
        public TView View
        {
            get { return _view; }
        }

        /// <summary>
        /// The arguments.
        /// </summary>
        public TArgs Args
        {
            get { return _args; }
        }

        /// <summary>
        /// The view's handle.
        /// </summary>
        public IntPtr HWnd
        {
            get { return _hWnd; }
        }
    }

    /// <summary>
    /// Represents a plug-in that works in a <see cref="RadWindow"/>.
    /// </summary>
    public class PluginWindow : PluginView<RadWindow, WindowEventArgs>
    {
        /// <summary>
        /// A plug-in shown in a RadWindow, carrying the window arguments that name its view and
        /// view model types.
        /// </summary>
        public PluginWindow(IntPtr hWnd, RadWindow view, WindowEventArgs args)
            : base(hWnd, view, args)
        {
        }
    }

    /// <summary>
    /// Represents a plug-in that works in a <see cref="CustomTaskPane"/>.
    /// </summary>
    public class PluginTaskPane : PluginView<CustomTaskPane, TaskPaneEventArgs>
    {
        /// <summary>
        /// A plug-in shown in a docked task pane. PluginHostHelper.GetTaskPanes matches panes by
        /// the ViewModelType in these arguments.
        /// </summary>
        public PluginTaskPane(IntPtr hWnd, CustomTaskPane view, TaskPaneEventArgs args)
            : base(hWnd, view, args)
        {
        }
    }
}
