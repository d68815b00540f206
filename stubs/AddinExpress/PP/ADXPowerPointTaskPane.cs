// Stand-in for AddinExpress.MSO.2005 (Add-in Express): the PowerPoint task pane form.
using System;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.PP
{
    /// <summary>A form that the host docks into a PowerPoint window as a task pane.</summary>
    public class ADXPowerPointTaskPane : Form
    {
        /// <summary>The collection item this pane was created for.</summary>
        public ADXPowerPointTaskPanesCollectionItem Item { get; internal set; }

        /// <summary>The add-in module the pane belongs to.</summary>
        public ADXAddinModule AddinModule { get; internal set; }

        /// <summary>The control the host docks the pane in.</summary>
        public Control ContainerControl { get; internal set; }

        /// <summary>The handle of PowerPoint's main window.</summary>
        public IntPtr HostHandle { get; internal set; }

        /// <summary>The handle of the PowerPoint document window the pane is shown in.</summary>
        public IntPtr CurrentPowerPointWindowHandle { get; internal set; }

        /// <summary>The DPI of the screen the pane is shown on.</summary>
        public int DPI => DeviceDpi;

        /// <summary>True while the pane has the focus.</summary>
        public bool Active => ContainsFocus;

        public event EventHandler<ADXAfterTaskPaneShowEventArgs> ADXAfterTaskPaneShow;

        public event EventHandler<ADXAfterTaskPaneHideEventArgs> ADXAfterTaskPaneHide;

        public event EventHandler<ADXSplitterMoveEventArgs> ADXSplitterMove;

        /// <summary>
        /// Host entry point: the user drags the pane's splitter to <paramref name="newRegionSize"/>.
        /// Unless a handler cancels the move, the pane takes the new size; returns whether it did.
        /// </summary>
        public bool MoveSplitter(Size newRegionSize)
        {
            var e = new ADXSplitterMoveEventArgs(newRegionSize);
            ADXSplitterMove?.Invoke(this, e);
            if (e.Cancel)
            {
                return false;
            }
            Size = newRegionSize;
            return true;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                ADXAfterTaskPaneShow?.Invoke(this, new ADXAfterTaskPaneShowEventArgs());
            }
            else
            {
                ADXAfterTaskPaneHide?.Invoke(this, new ADXAfterTaskPaneHideEventArgs());
            }
        }
    }

    /// <summary>The pane has been shown.</summary>
    public class ADXAfterTaskPaneShowEventArgs : EventArgs
    {
    }

    /// <summary>The pane has been hidden.</summary>
    public class ADXAfterTaskPaneHideEventArgs : EventArgs
    {
    }

    /// <summary>The user moves the pane's splitter; a handler sets Cancel to keep the old size.</summary>
    public class ADXSplitterMoveEventArgs : EventArgs
    {
        public ADXSplitterMoveEventArgs(Size newRegionSize)
        {
            NewRegionSize = newRegionSize;
        }

        /// <summary>The size the pane would take.</summary>
        public Size NewRegionSize { get; }

        public bool Cancel { get; set; }
    }
}
