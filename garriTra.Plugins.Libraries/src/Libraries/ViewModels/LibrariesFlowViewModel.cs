using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using MvvmCross.Navigation;

using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;

using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Mvx.Views;
using System.Windows.Input;
using System.Windows;

namespace garriTra.Plugins.Libraries.ViewModels
{
    /// <summary>
    /// View model for the library panel window, which is either collapsed to a narrow strip or
    /// opened to its normal width, and which can be dragged with the left button.
    /// </summary>
    public class LibrariesFlowViewModel : LibrariesViewModel
    {
        /// <summary>
        /// The minimum width of the default window
        /// </summary>
        public const double WindowMinimumWidth = 58;

        /// <summary>
        /// The default width of the default window
        /// </summary>
        public const double WindowDefaultWidth = 394;

        /// <summary>
        /// The page sizes (legacy) per Content kind
        /// </summary>
        static readonly Dictionary<ContentKind, Int32> PageSizes = new Dictionary<ContentKind, Int32>
        {
            { ContentKind.Images,  28 },
            { ContentKind.Icons,   28 },
            { ContentKind.Cliparts,28 },
            { ContentKind.Shapes,  28 },
            { ContentKind.Svg,     28 },
            { ContentKind.Diagrams,56 },
            { ContentKind.Plus,    28 },
            { ContentKind.Theme,   28 },
        };

        /// <summary>
        /// The default window reference
        /// </summary>
        private MetroMvxWindow DefaultWindow;

        /// <summary>
        /// The default constructor
        /// </summary>
        /// <param name="client">The <see cref="IClient"/></param>
        /// <param name="navigation">The <see cref="IMvxNavigationService"/></param>
        /// <param name="presenter">The <see cref="IMetroMvxWpfViewPresenter"/> reference</param>
        /// <param name="pageSizes">The number of items per page per content kind</param>
        /// <param name="isPagination">Tells if the search mode is legacy or not</param>
        protected LibrariesFlowViewModel(IClient client, IMvxNavigationService navigation, IMetroMvxWpfViewPresenter presenter, Dictionary<ContentKind, Int32> pageSizes, Boolean isPagination = false) : base(client, navigation, presenter, pageSizes, isPagination)
        {
        }

        /// <summary>
        /// The constructor used by the container, which applies the static page sizes
        /// </summary>
        /// <param name="client">The <see cref="IClient"/></param>
        /// <param name="navigation">The <see cref="IMvxNavigationService"/></param>
        /// <param name="presenter">The <see cref="IMetroMvxWpfViewPresenter"/> reference</param>
        public LibrariesFlowViewModel(IClient client, IMvxNavigationService navigation, IMetroMvxWpfViewPresenter presenter) : this(client, navigation, presenter, PageSizes)
        {
        }

        /// <summary>
        /// Initializes the View Model
        /// </summary>
        public override async Task InitializeViewModel()
        {
            // Retrieve the metro mvx window
            DefaultWindow = ((HWndView<System.Windows.Window, MetroMvxWindowPresentationAttribute>)HWndViewsHelper.GetHWndWindow(MvvmCross.Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>(), this))?.View as MetroMvxWindow;

            // Check
            if (DefaultWindow != null)
            {
                // Subscribe events
                DefaultWindow.PreviewMouseDoubleClick -= OnWindowDoubleClick;
                // Removing the handler before adding it keeps a repeated initialization from
                // attaching it twice.
                DefaultWindow.PreviewMouseDoubleClick += OnWindowDoubleClick;

                // Subscribe events
                DefaultWindow.MouseDown -= OnWindowMouseDown;
                // The same remove-then-add pairing keeps one drag handler per window.
                DefaultWindow.MouseDown += OnWindowMouseDown;
            }

            // Pass Next
            await base.InitializeViewModel();
        }

        /// <summary>
        /// Finalize the View Model. Make sure everything is canceled
        /// </summary>
        public override async Task FinalizeViewModel()
        {
            // Check
            if (DefaultWindow != null)
            {
                // Unsubscribe events
                DefaultWindow.PreviewMouseDoubleClick -= OnWindowDoubleClick;

                // Unsubscribe events
                DefaultWindow.MouseDown -= OnWindowMouseDown;
            }

            // Pass Next
            await base.FinalizeViewModel();
        }

        /// <summary>
        /// Handles the double pressed click event
        /// </summary>
        /// <param name="s">The Original Source</param>
        /// <param name="a">The event arguments</param>
        private void OnWindowDoubleClick(Object s, MouseButtonEventArgs a)
        {
            // Mark as handled
            if (IsMinimalMode)
            {
                // Marking the event handled during preview stops the double-click from reaching
                // the window while it is collapsed.
                a.Handled = true;
            }
        }

        /// <summary>
        /// Handles the mouse down event
        /// </summary>
        /// <param name="s">The Original Source</param>
        /// <param name="a">The event arguments</param>
        private void OnWindowMouseDown(Object s, MouseButtonEventArgs a)
        {
            // Check for the left mous down
            if (a.ChangedButton != MouseButton.Left)
            {
                // Only the left button starts a drag; other buttons pass through untouched.
                return; // Ignore
            }

            // Try to handle the event
            try
            {
                // Handle it now
                DefaultWindow?.DragMove();
            }
            catch (Exception)
            {
                // Ignore it
            }
        }

        /// <summary>
        /// Applies the collapsed or open width to the window, and does nothing until the window has
        /// been found during initialization.
        /// </summary>
        protected override void RefreshView()
        {
            // View is not already created
            if (DefaultWindow == null)
            {
                // Without a window there is nothing to resize, so the call is a no-op until
                // initialization finds one.
                return;
            }

            // The window should be shrunk to its minimal width
            if (IsMinimalMode)
            {
                // Das hier
                DefaultWindow.MinWidth       = WindowMinimumWidth;
                // Setting min and max to the same value pins the window at 58 so it cannot be
                // resized while collapsed.
                DefaultWindow.MaxWidth       = WindowMinimumWidth;
                // Width is set after both limits, so the new value already lies within the range
                // they allow.
                DefaultWindow.Width          = WindowMinimumWidth;
                // The collapsed strip shows no close button.
                DefaultWindow.ShowCloseButton= false;
            }
            else
            {
                // Das da
                DefaultWindow.MinWidth       = WindowDefaultWidth;
                // MinWidth is raised to 394 before Width, so growing from the 58 strip leaves
                // Width inside the limits at every step.
                DefaultWindow.Width          = WindowDefaultWidth;
                // MaxWidth equal to MinWidth fixes the open panel at exactly 394.
                DefaultWindow.MaxWidth       = WindowDefaultWidth;
                // The close button is shown again once the panel is open.
                DefaultWindow.ShowCloseButton= true;
            }
        }
    }
}
