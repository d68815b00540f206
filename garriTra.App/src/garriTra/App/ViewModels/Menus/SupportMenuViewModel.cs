/*
 * Support menu entry that opens a fixed support address.
 */
namespace garriTra.App.ViewModels.Menus
{
    public class SupportMenuViewModel : UrlMenuViewModel
    {
        public SupportMenuViewModel() : base(MenuKind.Support, "https://support.vendor.example")
        {
        }
    }
}
