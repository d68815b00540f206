// Stand-in for AddinExpress.MSO.2005 (Add-in Express): the ribbon UI handed to the add-in.
using System.Collections.Generic;

namespace AddinExpress.MSO
{
    /// <summary>The loaded ribbon: asks the host to refresh controls and to switch tabs.</summary>
    public interface IRibbonUI
    {
        /// <summary>Asks for every control of the add-in to be refreshed.</summary>
        void Invalidate();

        /// <summary>Asks for one control to be refreshed.</summary>
        void InvalidateControl(string controlID);

        /// <summary>Shows the tab with the given id.</summary>
        void ActivateTab(string controlID);
    }

    /// <summary>
    /// The ribbon this stand-in hands out. There is no ribbon to draw, so it keeps what was asked
    /// of it: the controls waiting to be refreshed and the active tab.
    /// </summary>
    public sealed class RibbonUI : IRibbonUI
    {
        private readonly object _lock = new object();
        private readonly HashSet<string> _invalidatedControls = new HashSet<string>();

        /// <summary>True after Invalidate until the host takes the refresh requests.</summary>
        public bool IsInvalidated { get; private set; }

        /// <summary>The tab last activated; null until one is.</summary>
        public string ActiveTab { get; private set; }

        public void Invalidate()
        {
            lock (_lock)
            {
                IsInvalidated = true;
            }
        }

        public void InvalidateControl(string controlID)
        {
            lock (_lock)
            {
                _invalidatedControls.Add(controlID);
            }
        }

        public void ActivateTab(string controlID)
        {
            ActiveTab = controlID;
        }

        /// <summary>
        /// For the host: returns the control ids asked to be refreshed since the last call (with
        /// <paramref name="all"/> telling whether the whole ribbon was) and clears them.
        /// </summary>
        public IReadOnlyCollection<string> TakeInvalidated(out bool all)
        {
            lock (_lock)
            {
                all = IsInvalidated;
                IsInvalidated = false;
                var ids = new List<string>(_invalidatedControls);
                _invalidatedControls.Clear();
                return ids;
            }
        }
    }
}
