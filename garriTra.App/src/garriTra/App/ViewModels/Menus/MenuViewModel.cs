/*
 * Base for main-window menu entries. Each one holds its MenuKind, which sets its place in the
 * list, a flag for whether it has a view, and an icon string looked up by kind. OnClick runs the
 * action for view-less entries.
 */
using garriTra.App.Properties;
using garriTra.Theme.Extensions.Models;
using System.Threading.Tasks;

namespace garriTra.App.ViewModels.Menus
{
    public abstract class MenuViewModel : MetroDialogModel, ISupportParentViewModel<MainViewModel>
    {
        public abstract Task OnClick();

        protected MenuViewModel(MenuKind kind, bool hasView = false)
        {
            Kind = kind;
            HasView = hasView;
            // For kind Support the key is "MenuKind_Support_Icon".
            Icon = Resources.ResourceManager.GetString($"MenuKind_{kind.ToString()}_Icon");
        }

        public MenuKind Kind { get; }

        public bool HasView { get; }

        public MainViewModel ParentViewModel { get; set; }
    }
}
