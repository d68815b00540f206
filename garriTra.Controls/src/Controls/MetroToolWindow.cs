namespace garriTra.Controls.Controls
{
    using MahApps.Metro.Controls;
    using System.ComponentModel;
    using Models;

    public class MetroToolWindow : MetroWindow
    {
        /// <summary>
        /// Releases the view model on Closing unless a handler has set e.Cancel, so a
        /// cancelled close keeps it intact.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (e.Cancel)
            {
                return;
            }

            (DataContext as IMetroBasicModel)?.FinalizeViewModel();

            // Dropping DataContext detaches the bindings so the finalized view model is no longer
            // referenced by this window.
            DataContext = null;
        }
    }
}
