/*
 * Serves one window per client session: the first ShowWindow call creates the browser view model
 * and navigates to it, and every call then shows the given url in that window. HideWindow hides
 * the window only if it exists.
 */
using garriTra.Client.Shared;
using garriTra.Client.WebBrowser.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using System.ServiceModel;
using System.Threading.Tasks;

namespace garriTra.Client.WebBrowser
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
	public class ServerService : IServerService
	{
		private CefSharpBrowserViewModel ShowingWindow;

		public async Task ShowWindow(string url)
		{
			if (ShowingWindow == null)
			{
				// The caller's callback channel is handed to the view model so that the window can
				// call back into this session's client.
				var client = OperationContext.Current.GetCallbackChannel<IClientService>();
				ShowingWindow = new CefSharpBrowserViewModel(client);
				await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(ShowingWindow);
			}
			ShowingWindow?.Show(url);
		}

		public async Task HideWindow()
		{
			if(ShowingWindow != null)
				await ShowingWindow.Hide();
		}
	}
}
