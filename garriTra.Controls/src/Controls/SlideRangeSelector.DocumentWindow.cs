/*
 * Ties the selector to the PowerPoint application behind its document window. Setting the window
 * swaps the selection-change subscription and refreshes the range, and unloading drops the
 * subscription; DetachPptApp always runs before a new subscription is made.
 */
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Controls.Controls
{
    public partial class SlideRangeSelector
    {
        /// <summary>
        /// The selector follows the selection of the PowerPoint application its window belongs to.
        /// </summary>
        private static void DocumentWindowChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The callback is static, so it has to recover the instance; any other object is
            // ignored.
            if (!(obj is SlideRangeSelector slideRangeSelector))
            {
                return;
            }

            // Detaching first keeps the old application from staying subscribed, or the handler
            // from being added twice when the same application comes back.
            slideRangeSelector.DetachPptApp();
            // A null value, or one that is not a DocumentWindow, leaves PptApp null, so no handler
            // is added.
            slideRangeSelector.PptApp = (args.NewValue as DocumentWindow)?.Application;
            if (slideRangeSelector.PptApp != null)
            {
                slideRangeSelector.PptApp.WindowSelectionChange += slideRangeSelector.PptApp_WindowSelectionChange;
            }

            slideRangeSelector.RefreshSlideRange();
        }

        private void SlideRangeSelector_Unloaded(object sender, RoutedEventArgs e)
        {
            DetachPptApp();
        }

        private void DetachPptApp()
        {
            if (PptApp != null)
            {
                PptApp.WindowSelectionChange -= PptApp_WindowSelectionChange;
                // Clearing PptApp makes a second detach a no-op, e.g. Unloaded after a window
                // change.
                PptApp = null;
            }
        }
    }
}
