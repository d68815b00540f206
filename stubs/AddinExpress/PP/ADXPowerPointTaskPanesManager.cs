// Stand-in for AddinExpress.MSO.2005 (Add-in Express): the PowerPoint task panes manager, its items and their settings.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace AddinExpress.PP
{
    /// <summary>Where a pane is docked in the PowerPoint window.</summary>
    public enum ADXPowerPointTaskPanePosition
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4,
        ADXPowerPointTskPnPosNone = None,
        ADXPowerPointTskPnPosRight = Right
    }

    /// <summary>The border drawn around a pane's region.</summary>
    public enum ADXRegionBorderStyle
    {
    }

    /// <summary>The sides the user may drag a pane to.</summary>
    [Flags]
    public enum ADXPowerPointAllowedDropPositions
    {
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }

    /// <summary>The splitter between a pane and the document (0: none).</summary>
    public enum ADXPowerPointSplitter
    {
        Standard = 1
    }

    /// <summary>A pane instance is about to be created; a handler may choose its class.</summary>
    public class ADXBeforeTaskPaneInstanceCreateEventArgs : EventArgs
    {
        public ADXBeforeTaskPaneInstanceCreateEventArgs(ADXPowerPointTaskPanesCollectionItem item, Type taskPaneClassType)
        {
            Item = item;
            TaskPaneClassType = taskPaneClassType;
        }

        public ADXPowerPointTaskPanesCollectionItem Item { get; }

        /// <summary>The class of the pane to create, an <see cref="ADXPowerPointTaskPane"/>.</summary>
        public Type TaskPaneClassType { get; set; }
    }

    /// <summary>
    /// The component of the add-in module that holds its PowerPoint task panes: one item per pane
    /// kind, each creating pane instances in PowerPoint's windows.
    /// </summary>
    public class ADXPowerPointTaskPanesManager : Component
    {
        public ADXPowerPointTaskPanesManager()
        {
            Items = new ADXPowerPointTaskPanesCollection(this);
        }

        public ADXPowerPointTaskPanesManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>The pane kinds; an item is removed with its pane instances.</summary>
        public ADXPowerPointTaskPanesCollection Items { get; }

        public event EventHandler<ADXBeforeTaskPaneInstanceCreateEventArgs> ADXBeforeTaskPaneInstanceCreate;

        internal Type OnBeforeTaskPaneInstanceCreate(ADXPowerPointTaskPanesCollectionItem item, Type taskPaneClassType)
        {
            var e = new ADXBeforeTaskPaneInstanceCreateEventArgs(item, taskPaneClassType);
            ADXBeforeTaskPaneInstanceCreate?.Invoke(this, e);
            return e.TaskPaneClassType;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var item in Items.ToList())
                {
                    Items.Remove(item);
                }
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The items of a task panes manager.</summary>
    public class ADXPowerPointTaskPanesCollection : Collection<ADXPowerPointTaskPanesCollectionItem>
    {
        private readonly ADXPowerPointTaskPanesManager _manager;

        internal ADXPowerPointTaskPanesCollection(ADXPowerPointTaskPanesManager manager)
        {
            _manager = manager;
        }

        protected override void InsertItem(int index, ADXPowerPointTaskPanesCollectionItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            base.InsertItem(index, item);
            item.Manager = _manager;
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.Manager = null;
            item.CloseTaskPanes();
        }
    }

    /// <summary>
    /// One kind of PowerPoint task pane: the pane class (by name), where and how it is docked, and
    /// the pane instances created from it, one per PowerPoint window.
    /// </summary>
    public class ADXPowerPointTaskPanesCollectionItem : Component
    {
        private readonly List<ADXPowerPointTaskPane> _instances = new List<ADXPowerPointTaskPane>();

        public ADXPowerPointTaskPanesCollectionItem()
        {
            TaskPaneInstances = new ReadOnlyCollection<ADXPowerPointTaskPane>(_instances);
        }

        public ADXPowerPointTaskPanesCollectionItem(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>The assembly-qualified name of the pane class.</summary>
        public string TaskPaneClassName { get; set; }

        public string Tag { get; set; }

        public bool UseOfficeThemeForBackground { get; set; }

        public bool IsHiddenStateAllowed { get; set; }

        public bool IsMinimizedStateAllowed { get; set; }

        public bool IsNormalStateAllowed { get; set; }

        public bool IsDragDropAllowed { get; set; }

        public ADXRegionBorderStyle RegionBorder { get; set; }

        public ADXPowerPointTaskPanePosition Position { get; set; }

        public ADXPowerPointAllowedDropPositions AllowedDropPositions { get; set; }

        public ADXPowerPointSplitter Splitter { get; set; }

        public int SplitterSize { get; set; }

        public bool CloseButton { get; set; }

        public bool AlwaysShowHeader { get; set; }

        /// <summary>The pane instance in the active PowerPoint window; null before it is shown there.</summary>
        public ADXPowerPointTaskPane TaskPaneInstance
        {
            get
            {
                var window = ActiveWindowHandle();
                return _instances.FirstOrDefault(pane => pane.CurrentPowerPointWindowHandle == window);
            }
        }

        /// <summary>The pane instances of every PowerPoint window.</summary>
        public ReadOnlyCollection<ADXPowerPointTaskPane> TaskPaneInstances { get; }

        internal ADXPowerPointTaskPanesManager Manager { get; set; }

        /// <summary>
        /// Shows the pane in the active PowerPoint window, creating its instance there first: of
        /// the class the manager's ADXBeforeTaskPaneInstanceCreate handlers choose, else of
        /// <see cref="TaskPaneClassName"/>.
        /// </summary>
        public void ShowTaskPane()
        {
            var pane = TaskPaneInstance ?? CreateTaskPaneInstance();
            pane.Visible = true;
        }

        private ADXPowerPointTaskPane CreateTaskPaneInstance()
        {
            if (Manager == null)
            {
                throw new InvalidOperationException("The item belongs to no task panes manager.");
            }
            var type = Manager.OnBeforeTaskPaneInstanceCreate(this, Type.GetType(TaskPaneClassName ?? string.Empty, false));
            if (type == null || !typeof(ADXPowerPointTaskPane).IsAssignableFrom(type))
            {
                throw new InvalidOperationException($"'{TaskPaneClassName}' is no PowerPoint task pane class.");
            }

            var module = ADXAddinModule.Connected;
            var pane = (ADXPowerPointTaskPane)Activator.CreateInstance(type);
            pane.Item = this;
            pane.AddinModule = module;
            pane.HostHandle = new IntPtr((module?.HostApplication as Application)?.HWND ?? 0);
            pane.CurrentPowerPointWindowHandle = ActiveWindowHandle();
            pane.TopLevel = false;
            pane.ContainerControl = new Control();
            pane.ContainerControl.Controls.Add(pane);
            _instances.Add(pane);
            return pane;
        }

        /// <summary>Closes and drops every pane instance.</summary>
        internal void CloseTaskPanes()
        {
            foreach (var pane in _instances.ToList())
            {
                _instances.Remove(pane);
                pane.ContainerControl?.Dispose();
                pane.Dispose();
            }
        }

        private static IntPtr ActiveWindowHandle()
        {
            var application = ADXAddinModule.Connected?.HostApplication as Application;
            return new IntPtr(application?.Windows.Count > 0 ? application.ActiveWindow.HWND : 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseTaskPanes();
            }
            base.Dispose(disposing);
        }
    }
}
