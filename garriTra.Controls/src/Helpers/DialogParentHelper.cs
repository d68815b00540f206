/*
 * Extension methods that read a dialog model's RootControl as a task pane or as a Telerik window,
 * each returning null when the control is the other kind.
 */
using AddinExpress.MSO;
using garriTra.Controls.Models;
using Telerik.Windows.Controls;

namespace garriTra.Models.Helpers
{
    public static class DialogParentHelper
    {
        public static CustomTaskPane GetTaskTane(this IMetroDialogModel model)
        {
            return model.RootControl as CustomTaskPane;
        }

        public static RadWindow GetRadWindow(this IMetroDialogModel model)
        {
            return model.RootControl as RadWindow;
        }
    }
}
