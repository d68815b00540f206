/*
 * Website menu entry that passes the vendor site address to its URL base.
 */
namespace garriTra.App.ViewModels.Menus
{
    public class WebsiteMenuViewModel : UrlMenuViewModel
    {
        public WebsiteMenuViewModel() : base(MenuKind.Website, "https://www.vendor.example")
        {

        }
    }
}
