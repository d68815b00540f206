using System;

namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Provides data for opening a view in a window.
    /// </summary>
    public class WindowEventArgs : ViewEventArgs
    {
        /// <summary>
        /// Adds nothing to the base class; the type exists so handlers can tell a window request
        /// apart from a task pane request.
        /// </summary>
        public WindowEventArgs(Type windowType, Type windowViewModelType = null, bool modal = true) : base(windowType, windowViewModelType, modal) { }

        public WindowEventArgs(string windowType, string windowViewModelType = null, bool modal = true) : base(windowType, windowViewModelType, modal) { }
    }
}
