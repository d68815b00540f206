/*
 * View-less menu entry that opens a fixed URL through UrlHelper when it is clicked.
 */
using garriTra.Helpers.WebHelper;
using System;
using System.Threading.Tasks;

namespace garriTra.App.ViewModels.Menus
{
    public abstract class UrlMenuViewModel : MenuViewModel
    {
        /// <summary>
        /// Passing only kind leaves hasView false, so MainViewModel calls OnClick instead of
        /// selecting this entry.
        /// </summary>
        protected UrlMenuViewModel(MenuKind kind, string url) : base(kind)
        {
            _url = url;
        }

        public override async Task OnClick()
        {
            UrlHelper.OpenUrl(_url);
            await Task.CompletedTask;
        }

        private readonly string _url;
    }
}
