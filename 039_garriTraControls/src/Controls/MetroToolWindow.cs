namespace garriTra.Controls.Controls
{
    using MahApps.Metro.Controls;
    using System.ComponentModel;
    using Models;

    public class MetroToolWindow : MetroWindow
    {
        /// <summary>
        /// Releases the view model on every Closing call, even if a handler has set e.Cancel, so a
        /// cancelled close still finalizes it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            (DataContext as IMetroBasicModel)?.FinalizeViewModel();

            // Dropping DataContext detaches the bindings so the finalized view model is no longer
            // referenced by this window.
            DataContext = null;
        }
    }
}
