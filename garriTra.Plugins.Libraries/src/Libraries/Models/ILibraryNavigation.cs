/*
 * Paging and stepping contract for a library view, whose Initialize receives a WPF routed event
 * argument. Each asynchronous move by page, line or item is paired with a synchronous Can query
 * that a caller can check before starting the move.
 */
using System.Threading.Tasks;
using System.Windows;

namespace garriTra.Plugins.Libraries.Models
{
    public interface ILibraryNavigation
    {
        void Initialize(RoutedEventArgs e);
        Task NavigateToFirstPage();
        bool CanNavigateToFirstPage();
        Task NavigateToLastPage();
        bool CanNavigateToLastPage();
        Task NavigateToPreviousPage();
        bool CanNavigateToPreviousPage();
        Task NavigateToNextPage();
        bool CanNavigateToNextPage();
        Task NavigateToPreviousLine();
        bool CanNavigateToPreviousLine();
        Task NavigateToNextLine();
        bool CanNavigateToNextLine();
        Task NavigateToPreviousItem();
        bool CanNavigateToPreviousItem();
        Task NavigateToNextItem();
        bool CanNavigateToNextItem();
    }
}
