// Stand-in for Telerik's wizard types (Telerik.Windows.Controls, Telerik.Windows.Controls.Wizard): the
// direction of a page change, the event arguments that let a handler cancel it, and which buttons a
// page shows.
using System;
using System.ComponentModel;
using Telerik.Windows.Controls.Wizard;

namespace Telerik.Windows.Controls
{
    public class SelectedPageChangingEventArgs : CancelEventArgs
    {
        public SelectedPageChangingEventArgs(WizardDirection direction)
        {
            Direction = direction;
        }

        public WizardDirection Direction { get; }
    }
}

namespace Telerik.Windows.Controls.Wizard
{
    public enum WizardDirection
    {
        Forward,
        Backward
    }

    [Flags]
    public enum WizardPageButtonsDisplayMode
    {
        None = 0,
        Previous = 1,
        Next = 2,
        Finish = 4,
        Cancel = 8,
        Help = 16,
        NextCancel = Next | Cancel
    }
}
