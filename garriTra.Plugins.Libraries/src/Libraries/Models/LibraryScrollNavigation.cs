/*
 * Provides page, line and item navigation for a library shown in a scrolling ListBox. It does this
 * by driving the ListBox's ScrollViewer and VirtualizingWrapPanel, which Initialize must locate
 * before any move does anything. Each scroll change recomputes the up/down flags read by the
 * CanNavigate methods and tells every navigation command to re-query them. The same handler asks
 * the library for more items when the view nears the bottom. Page and line moves are snapped to
 * whole item rows, while item moves change the parent's CurrentContent and then scroll to that
 * item's panel offset.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Models.Session.Content;
using garriTra.Theme.Core.Controls;
using garriTra.Theme.Extensions.Models;
using MahApps.Metro.Controls;

namespace garriTra.Plugins.Libraries.Models
{
    public class LibraryScrollNavigation : ILibraryNavigation
    {
        private readonly ILibraryViewModel _library;
        /// <summary>
        /// Both flags are written only by ScrollViewer_ScrollChanged, so until the first scroll
        /// event they stay false and the page and line commands report unavailable.
        /// </summary>
        private bool _canScrollDown;
        private bool _canScrollUp;
        private System.Windows.Controls.ListBox _listbox;
        private VirtualizingWrapPanel _vwp;
        private System.Windows.Controls.ScrollViewer _scrollViewer;

        public LibraryScrollNavigation(ILibraryViewModel library)
        {
            _library = library;
        }

        /// <summary>
        /// Expects the routed event to come from the ListBox; with any other source it returns
        /// early and leaves every visual reference null, making all navigation a no-op.
        /// </summary>
        public void Initialize(RoutedEventArgs e)
        {
            _listbox = e.Source as System.Windows.Controls.ListBox;
            if (_listbox is null)
            {
                return;
            }

            _scrollViewer = _listbox.FindChild<System.Windows.Controls.ScrollViewer>();
            _vwp = _scrollViewer.FindChild<VirtualizingWrapPanel>();


            if (_scrollViewer is null)
            {
                return;
            }
            // Detaching before attaching keeps repeated Initialize calls on the same ScrollViewer
            // from adding a second handler.
            _scrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
            _scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
        }
        #region ILibraryNavigate impl.

        public async Task NavigateToFirstPage()
        {
            _scrollViewer?.ScrollToTop();
            await Task.CompletedTask;
        }
        public bool CanNavigateToFirstPage()
        {
            if (_scrollViewer is null)
            {
                return false;
            }
            // Enabled only after scrolling more than one viewport; with a viewport of 600, an
            // offset of 400 gives false and 700 gives true.
            return _scrollViewer.VerticalOffset > _scrollViewer.ViewportHeight;
        }

        /// <summary>
        /// Always a no-op, and CanNavigateToLastPage always reports false.
        /// </summary>
        public Task NavigateToLastPage()
        {
            return Task.CompletedTask;
        }
        public bool CanNavigateToLastPage()
        {
            return false;
        }

        public async Task NavigateToPreviousPage()
        {
            if (_scrollViewer is not null)
            {
                // Moves up one viewport height, then snaps to a row boundary in SmartScrollUpBy.
                await SmartScrollUpBy(_scrollViewer.ViewportHeight);
            }
        }

        public bool CanNavigateToPreviousPage()
        {
            return _canScrollUp;
        }

        public async Task NavigateToNextPage()
        {
            if (_scrollViewer is not null)
            {
                await SmartScrollDownBy(_scrollViewer.ViewportHeight);
            }
        }

        public bool CanNavigateToNextPage()
        {
            return _canScrollDown;
        }

        public async Task NavigateToPreviousLine()
        {
            if (_vwp is not null)
            {
                await SmartScrollUpBy(_vwp.ItemHeight);
            }
        }

        public bool CanNavigateToPreviousLine()
        {
            return _canScrollUp;
        }

        public async Task NavigateToNextLine()
        {
            if (_vwp is not null)
            {
                await SmartScrollDownBy(_vwp.ItemHeight);
            }
        }

        public bool CanNavigateToNextLine()
        {
            return _canScrollDown;
        }

        public async Task NavigateToPreviousItem()
        {
            // The cast throws InvalidCastException if the library does not implement
            // ISupportParentViewModel of ILibrariesViewModel.
            if (((ISupportParentViewModel<ILibrariesViewModel>)_library).ParentViewModel is { } parent)
            {
                var items = _library.Contents.OfType<IContent>().ToList();
                var current = parent.CurrentContent;
                // A current item that is not among this library's contents, including null, leaves
                // the selection unchanged.
                if (items.Contains(current))
                {
                    var index = items.IndexOf(current) - 1;
                    if (index >= 0)
                    {
                        var next = items[index];
                        parent.CurrentContent = next;
                        await ScrollTo(next);
                    }
                }
            }
        }

        /// <summary>
        /// Always true; stepping past either end is ignored inside the navigate methods rather than
        /// disabled here.
        /// </summary>
        public bool CanNavigateToPreviousItem()
        {
            return true;
        }

        public async Task NavigateToNextItem()
        {
            if (((ISupportParentViewModel<ILibrariesViewModel>)_library).ParentViewModel is { } parent)
            {
                var items = _library.Contents.OfType<IContent>().ToList();
                var current = parent.CurrentContent;
                if (items.Contains(current))
                {
                    var index = items.IndexOf(current) + 1;
                    if (index < items.Count)
                    {
                        var next = items[index];
                        parent.CurrentContent = next;
                        await ScrollTo(next);
                    }
                }
            }
        }

        public bool CanNavigateToNextItem()
        {
            return true;
        }
        #endregion
        private async void ScrollViewer_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            if (_scrollViewer is null)
            {
                return;
            }
            // With offset 1000, viewport 600 and extent 1600, up is true and down is false because
            // 1600 is not less than 1600.
            _canScrollUp = _scrollViewer.VerticalOffset > 0;

            _canScrollDown = (_scrollViewer.VerticalOffset + _scrollViewer.ViewportHeight) <
                                      _scrollViewer.ExtentHeight;

            _library.NavigateToFirstPageCommand.RaiseCanExecuteChanged();
            _library.NavigateToLastPageCommand.RaiseCanExecuteChanged();
            _library.NavigateToPreviousPageCommand.RaiseCanExecuteChanged();
            _library.NavigateToNextPageCommand.RaiseCanExecuteChanged();
            _library.NavigateToPreviousItemCommand.RaiseCanExecuteChanged();
            _library.NavigateToNextItemCommand.RaiseCanExecuteChanged();
            _library.NavigateToPreviousLineCommand.RaiseCanExecuteChanged();
            _library.NavigateToNextLineCommand.RaiseCanExecuteChanged();


            // IsLoadingMoreVisible stays true while RefreshItems is awaited, so scroll events
            // raised during the load skip this block instead of starting a second load.
            if (!_library.IsLoadingMoreVisible)
            {
                // Being within 160 of the end counts as the bottom; with extent 2000, viewport 600
                // and offset 1250, 1850 >= 1840 is true.
                var isScrollToBottom = (_scrollViewer.VerticalOffset + _scrollViewer.ViewportHeight) >=
                                       _scrollViewer.ExtentHeight - 160;
                var isLastPage = _library.PageIndex >= _library.PageCount;

                if (isScrollToBottom && !isLastPage)
                {
                    _library.IsLoadingMoreVisible = true;
                    await _library.RefreshItems(false);
                    _library.IsLoadingMoreVisible = false;
                }

                // This is evaluated after any load, using the bottom test computed before it, and
                // shows only when NoMoreContent is set.
                _library.IsNoMoreVisible = isScrollToBottom && _library.NoMoreContent is not null;
            }
        }

        private async Task SmartScrollDownBy(double value)
        {
            if (_scrollViewer is null || _vwp is null)
            {
                return;
            }
            var itemHeight = _vwp.ItemHeight;
            var offset = _scrollViewer.VerticalOffset + value;
            // Floor snaps to the row at or above the target; with ItemHeight 200, offset 350 plus
            // 600 gives 950, and floor(4.75) * 200 gives 800.
            offset = Math.Floor(offset / itemHeight) * itemHeight;
            _scrollViewer.ScrollToVerticalOffset(offset);
            await Task.CompletedTask;
        }

        private async Task SmartScrollUpBy(double value)
        {
            if (_scrollViewer is null || _vwp is null)
            {
                return;
            }

            var itemHeight = _vwp.ItemHeight;
            var offset = _scrollViewer.VerticalOffset - value;
            // Ceiling snaps to the row at or below the target; with ItemHeight 200, offset 950
            // minus 600 gives 350, and ceil(1.75) * 200 gives 400.
            offset = Math.Ceiling(offset / itemHeight) * itemHeight;
            _scrollViewer.ScrollToVerticalOffset(offset);
            await Task.CompletedTask;
        }

        private async Task ScrollTo(IContent content)
        {
            if (!_library.Contents.Contains(content)
                || _scrollViewer is null || _vwp is null)
            {
                return;
            }

            // The index comes from the unfiltered Contents, matching the item order the panel lays
            // out, not the IContent-filtered list used by the item navigation.
            var index = _library.Contents.IndexOf(content);
            // The cast assumes the panel implements IPanelKeyboardHelper; the item's Y offset
            // becomes the new vertical scroll position.
            var offsets = ((IPanelKeyboardHelper)_vwp).GetOffsets(index);
            _scrollViewer.ScrollToVerticalOffset(offsets.Y);
            await Task.CompletedTask;

        }
    }
}
