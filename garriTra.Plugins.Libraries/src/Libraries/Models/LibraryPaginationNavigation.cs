/*
 * Drives page-by-page navigation of a library view model. The page methods only set its 1-based
 * PageIndex, and a property-change handler reacts to that change: it works out whether earlier and
 * later pages exist, refreshes the commands' can-execute state, reloads the items and, when item
 * navigation crossed a page edge, selects the first or last content of the new page. Initialize
 * has to run first: until the handler is subscribed, both page flags stay false. Item navigation
 * moves the parent libraries view model's CurrentContent within the page and turns the page at
 * either end, while line navigation is never offered.
 */
using garriTra.Models.Session.Content;
using MvvmCross.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace garriTra.Plugins.Libraries.Models
{
    public class LibraryPaginationNavigation : ILibraryNavigation
    {
        private readonly ILibraryViewModel _library;
        /// <summary>
        /// The selection to apply after the next PageIndex change. Item navigation sets it just
        /// before turning the page, and the handler resets it to None.
        /// </summary>
        private NavigationOnCountChanged _navigationOnCountChanged;
        /// <summary>
        /// Cached by Npc_PropertyChanged and read by the Can methods, so it is false until the
        /// first PageIndex or PageCount change after Initialize.
        /// </summary>
        private bool _canPrevious;
        private bool _canNext;
        private ListBox _listBox;

        public LibraryPaginationNavigation(ILibraryViewModel library)
        {
            _library = library;
        }

        public void Initialize(RoutedEventArgs e)
        {
            _listBox = e.Source as ListBox;
            if (_listBox != null)
            {
                // Removing the handler before adding it keeps a single subscription when
                // Initialize is called again with the same ListBox.
                _listBox.PreviewMouseWheel -= _listBox_PreviewMouseWheel;
                _listBox.PreviewMouseWheel += _listBox_PreviewMouseWheel;
            }

            if (_library is IMvxNotifyPropertyChanged npc)
            {
                npc.PropertyChanged -= Npc_PropertyChanged;
                npc.PropertyChanged += Npc_PropertyChanged;
            }
        }

        public async Task NavigateToFirstPage()
        {
            _library.PageIndex = 1;
            await Task.CompletedTask;
        }

        public bool CanNavigateToFirstPage()
        {
            return _canPrevious;
        }

        public async Task NavigateToLastPage()
        {
            _library.PageIndex = _library.PageCount;
            await Task.CompletedTask;
        }

        public bool CanNavigateToLastPage()
        {
            return _canNext;
        }

        public async Task NavigateToPreviousPage()
        {
            // There is no bound check here, so item navigation calls CanNavigateToPreviousPage
            // before stepping back.
            _library.PageIndex--;
            await Task.CompletedTask;
        }

        public bool CanNavigateToPreviousPage()
        {
            return _canPrevious;
        }

        public async Task NavigateToNextPage()
        {
            _library.PageIndex++;
            await Task.CompletedTask;
        }

        public bool CanNavigateToNextPage()
        {
            return _canNext;
        }

        public Task NavigateToPreviousLine()
        {
            return Task.CompletedTask;
        }

        public bool CanNavigateToPreviousLine()
        {
            return false;
        }

        public Task NavigateToNextLine()
        {
            return Task.CompletedTask;
        }

        public bool CanNavigateToNextLine()
        {
            return false;
        }

        public async Task NavigateToPreviousItem()
        {
            if (_library.ParentViewModel is ILibrariesViewModel librariesViewModel)
            {
                var contents = _library.Contents.OfType<IContent>().ToList();
                var currentContent = librariesViewModel.CurrentContent;
                _navigationOnCountChanged = NavigationOnCountChanged.None;
                // If the current content is not on this page, the last item is picked, e.g. index
                // 4 of 5. If it is the first item, IndexOf gives 0 and the index becomes -1, which
                // turns to the previous page.
                var indexOfCurrentContent = contents.Count - 1;
                if (contents.Contains(currentContent))
                {
                    indexOfCurrentContent = contents.IndexOf(currentContent) - 1;
                }
                if (indexOfCurrentContent < 0)
                {
                    if (CanNavigateToPreviousPage())
                    {
                        // Set before PageIndex changes, so the handler it triggers selects the
                        // last content of the newly loaded page.
                        _navigationOnCountChanged = NavigationOnCountChanged.Last;
                        await NavigateToPreviousPage();
                    }
                    return;
                }
                librariesViewModel.CurrentContent = contents[indexOfCurrentContent];
            }
        }

        public bool CanNavigateToPreviousItem()
        {
            return true;
        }

        public async Task NavigateToNextItem()
        {
            if (_library.ParentViewModel is ILibrariesViewModel librariesViewModel)
            {
                var contents = _library.Contents.OfType<IContent>().ToList();
                var currentContent = librariesViewModel.CurrentContent;
                _navigationOnCountChanged = NavigationOnCountChanged.None;
                // Unknown content starts at the first item. On a page of 4, the last item gives
                // index 4, which equals Count and turns the page; an empty page also tries the
                // next page.
                var indexOfCurrentContent = 0;
                if (contents.Contains(currentContent))
                {
                    indexOfCurrentContent = contents.IndexOf(currentContent) + 1;
                }
                if (indexOfCurrentContent >= contents.Count)
                {
                    if (CanNavigateToNextPage())
                    {
                        _navigationOnCountChanged = NavigationOnCountChanged.First;
                        await NavigateToNextPage();
                    }
                    return;
                }
                librariesViewModel.CurrentContent = contents[indexOfCurrentContent];
            }
        }

        public bool CanNavigateToNextItem()
        {
            return true;
        }

        private void _listBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A negative delta (wheel rolled toward the user) pages forward; a zero or positive
            // delta pages back.
            if (e.Delta < 0)
            {
                _library.NavigateToNextPageCommand.Execute();
            }
            else
            {
                _library.NavigateToPreviousPageCommand.Execute();
            }
        }

        private async void Npc_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_library.PageIndex)
                || e.PropertyName == nameof(_library.PageCount))
            {
                // With PageCount 3 and PageIndex 1, next is true and previous is false. A
                // PageCount of 0 disables both directions.
                _canNext = _library.PageCount > 0 && _library.PageIndex < _library.PageCount;
                _canPrevious = _library.PageCount > 0 && _library.PageIndex > 1;
                _library.NavigateToFirstPageCommand.RaiseCanExecuteChanged();
                _library.NavigateToLastPageCommand.RaiseCanExecuteChanged();
                _library.NavigateToPreviousPageCommand.RaiseCanExecuteChanged();
                _library.NavigateToNextPageCommand.RaiseCanExecuteChanged();
                _library.NavigateToPreviousItemCommand.RaiseCanExecuteChanged();
                _library.NavigateToNextItemCommand.RaiseCanExecuteChanged();
            }
            if (e.PropertyName == nameof(_library.PageIndex))
            {
                // Items are reloaded only on a page change, and before the pending selection is
                // applied, so FirstOrDefault and LastOrDefault see the new page. An empty page
                // sets CurrentContent to null.
                await _library.RefreshItems(false);
                _library.IsNoMoreVisible = _library.NoMoreContent != null;
                if (_library.ParentViewModel is ILibrariesViewModel librariesViewModel)
                {
                    var contents = _library.Contents.OfType<IContent>();
                    switch (_navigationOnCountChanged)
                    {
                        case NavigationOnCountChanged.None:
                            break;
                        case NavigationOnCountChanged.First:
                            librariesViewModel.CurrentContent = contents.FirstOrDefault();
                            break;
                        case NavigationOnCountChanged.Last:
                            librariesViewModel.CurrentContent = contents.LastOrDefault();
                            break;
                        default:
                            break;
                    }
                    // Clearing the flag here stops a later page change from the page commands or
                    // the mouse wheel from reselecting content.
                    _navigationOnCountChanged = NavigationOnCountChanged.None;
                }
            }
        }

        /// <summary>
        /// Tells the PageIndex handler which content to select after a page turn started by item
        /// navigation.
        /// </summary>
        private enum NavigationOnCountChanged
        {
            None,
            First,
            Last,
        }
    }
}
