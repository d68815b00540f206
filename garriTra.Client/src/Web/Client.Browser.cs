/*
 * Registers an app key with the server, opens a browser window backed by named-pipe WCF services,
 * and sends ad tracking and content-search requests over HTTP. Showing the browser first connects
 * to a server service, then to a duplex browser service that receives the current proxy. The
 * result decides whether the window is told the browser is unavailable. Channels and the view
 * model live in fields and are reused across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Request.Body;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Shared;
using garriTra.Client.ViewModels;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;

namespace garriTra.Client.Web
{
	public partial class Client : garriTra.Models.Session.IClient, IDisposable
	{
		private async void StartInitialization()
		{
			// The caller does not wait; InitializeAsync runs on the thread pool.
			await Task.Run(new Func<Task>(InitializeAsync));
		}

		private async Task RegisterAppKey(CancellationToken token)
		{
			async Task<DeviceModel> RegisterDevice(DeviceInfo deviceRequest)
			{
				return (await Request<Response<DeviceModel>>(HttpMethod.Post,
						"/device", deviceRequest, token,
						default(TimeSpan)))
					.Body;
			}

			// A stored key is reused; only a null, empty or whitespace key triggers a POST to
			// /device, whose response body carries the new key.
			string appKey = AppKeyManager.Instance.Value;
			if (string.IsNullOrWhiteSpace(appKey))
				appKey = (await RegisterDevice(DeviceInfo.Instance))
					.AppKey;
			SetAppKey(appKey);
		}

		private async Task ShowBrowser(string url)
		{
			async Task<bool> ConnectServerService()
			{
				if (serverServiceHost == null)
					return false;

				// An existing channel is only pinged, and a failed ping returns false without
				// rebuilding it.
				if (serverService != null)
				{
					try
					{
						await serverService.Ping();
						return true;
					}
					catch (Exception)
					{
						return false;
					}
				}

				try
				{
					serverService =
						ChannelFactory<IServerService>.CreateChannel(
							new NetNamedPipeBinding(),
							new EndpointAddress(
								"net.pipe://localhost/780B9995-ED7F-4C88-A5B3-BB44CEDA4680"));
					// A new channel registers clientServiceAddress with the server; any exception
					// is logged and returns false.
					serverService?.Register(clientServiceAddress);
					return true;
				}
				catch (Exception exception)
				{
					Log.Error(exception,
						"fail to connect wcf server service");
					return false;
				}
			}

			async Task<bool> ConnectWebBrowserService()
			{
				// The duplex channel is created once and reused, so callbacks keep going to the
				// same clientService instance.
				if (webBrowserService == null)
					webBrowserService =
						DuplexChannelFactory<IWebBrowserService>.CreateChannel(
							new InstanceContext(clientService),
							new NetNamedPipeBinding(),
							new EndpointAddress(
								"net.pipe://localhost/E8809C42-0CA7-4EEC-BBA9-11EED5DB8064"));
				try
				{
					// Any exception from the ping or the proxy call returns false.
					await webBrowserService.Ping();
					await webBrowserService.SetProxy(_proxy.ToString());
					return true;
				}
				catch
				{
					return false;
				}
			}

			async Task ShowBrowserWindow(bool browserUnavailable)
			{
				// The view model is built once, then navigated to and shown with the url on each
				// call.
				if (webBrowserHostUI == null)
					webBrowserHostUI =
						new WebBrowserViewModel(
							this, webBrowserService);
				await Mvx.IoCProvider
					.Resolve<IMvxNavigationService>()
					.Navigate(webBrowserHostUI);
				await webBrowserHostUI.Show(url, browserUnavailable);
			}

			// With no server host, flag is true and the browser service is never contacted. If the
			// server connects but the browser service fails, flag is false and the window is shown
			// as unavailable.
			bool flag = !await ConnectServerService() ||
			            await ConnectWebBrowserService();
			await ShowBrowserWindow(!flag);
		}

		private async Task HideBrowser()
		{
			try
			{
				// Navigation errors are logged, not rethrown.
				if (webBrowserHostUI != null)
					await Mvx.IoCProvider
						.Resolve<IMvxNavigationService>()
						.Close(webBrowserHostUI);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "fail to hide server window");
			}
		}

		private async Task<bool> TrackAdvertisement(
			int id, TrackActionKind action, CancellationToken token)
		{
			return (await Request<Response<object>>(HttpMethod.Post,
				"/ads/track", new TrackModel(id, action), token,
				default(TimeSpan))).IsSuccessful;
		}

		private async Task<IContentAdvertisements> SearchContentAdvertisements(
			ContentKind type, int start, int size, string keywords,
			string group, IEnumerable<string> filters,
			IEnumerable<string> tags, CancellationToken token)
		{
			// ToList throws if filters or tags is null.
			return (await Request<
				Response<ContentAdvertisementsModel>>(
				HttpMethod.Get, "/ads/content",
				new ContentSearchModel(type, start, size,
					keywords, group,
					filters.ToList(),
					tags.ToList()), token,
				default(TimeSpan))).Body;
		}
	}
}
