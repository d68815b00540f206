// Stand-in for AddinExpress.MSO.2005 (Add-in Express): keyboard shortcuts and key-down events.
using System;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    /// <summary>A keyboard shortcut component of the add-in module.</summary>
    public class ADXKeyboardShortcut : Component
    {
        public ADXKeyboardShortcut()
        {
        }

        public ADXKeyboardShortcut(IContainer container) : this()
        {
            container?.Add(this);
        }
    }

    /// <summary>A key pressed in the host; a handler sets Handled to keep the host from it.</summary>
    public class ADXKeyDownEventArgs : EventArgs
    {
        public ADXKeyDownEventArgs(int keyCode, bool alt, bool ctrl, bool shift)
        {
            KeyCode = keyCode;
            Alt = alt;
            Ctrl = ctrl;
            Shift = shift;
        }

        /// <summary>The virtual-key code.</summary>
        public int KeyCode { get; }

        public bool Alt { get; }

        public bool Ctrl { get; }

        public bool Shift { get; }

        public bool Handled { get; set; }
    }
}
