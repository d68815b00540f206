/*
 * Session API requests, proxy tracking and event plumbing. Each API call passes the session's
 * access token, authorization header and user email to ApiClient, then checks the response's
 * Errno; a null or non-Ok reply goes to HandleErrorResponse and the method returns null.
 * OnRegistryChanged compares the Windows proxy registry values with the last ones seen, and on a
 * change it re-applies the proxy through ChangeProxy and restarts the session. The event accessors
 * add and remove handlers without locks, and SetUserStatus stores the new status before raising
 * UserStatusUpdated.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using garriTra.Core.Base;
using garriTra.Client.HttpModels.Requests;
using garriTra.Client.HttpModels.Responses;
using garriTra.Client.Models;
using garriTra.Helpers.WebHelper;
using garriTra.Models.Content;
using garriTra.Models.Store;
using garriTra.Models.Tag;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using garriTra.Client.Proxy;
using garriTra.Models.Updates;
using garriTra.Core.Product;
using garriTra.Models.Report;
using System.Web;
using Microsoft.Win32;
using garriTra.Helpers.RegistryHelper;
using garriTra.Models.User;
using System.Threading;
using garriTra.Client.Helpers;
using garriTra.Helpers.EventHelper;
using System.IO;

namespace garriTra.Client.Web.Session
{
    public partial class Session : IDisposable {

		/// <summary>
		/// Nothing is sent unless UpdateVersionRecord returns true. The request is a fresh
		/// DeviceRequest, and no result is returned to the caller.
		/// </summary>
		private async Task ReportStatus(CancellationToken token)
		{
			if (!UpdateVersionRecord())
			{
				return;
			}
			string apiUrl = ResourceLookup.StringTable.GetString(1576);
			DeviceRequest deviceRequest = new DeviceRequest();
			NullResponse result = await ApiClient.ApiClient.Post<NullResponse>(apiUrl, deviceRequest, this.accessToken, this.authorizationHeader, 
				this.userEmail, null, token);
			// A null result counts as a failure, so HandleErrorResponse may receive null as well
			// as a reply with an error code.
			if ((result == null || result.Errno != Models.ErrorCode.Ok))
			{
				this.HandleErrorResponse(apiUrl, result);
			}
		}

		public async Task<ContentCountModel> GetCheckedCloudFiles(CancellationToken token)
		{
			string url = "api/clouds/checked/count";
			ContentCountResponse result = await ApiClient.ApiClient.Get<ContentCountResponse>(url, this.accessToken, this.authorizationHeader, this.userEmail, null, token);
			ContentCountModel contentCountModel;
			if (result != null && result.Errno == Models.ErrorCode.Ok)
			{
				ContentCountModel response = result.Response;
				// The handler runs before the awaiting caller gets the count, so subscribers see
				// the value first.
				if (this.contentCountHandler != null)
				{
					this.contentCountHandler(this, new EventArgs<ContentCountModel>(response));
				}
				contentCountModel = response;
			}
			else
			{
				this.HandleErrorResponse(url, result);
				contentCountModel = null;
			}
			return contentCountModel;
		}

		public async Task<ItemsResponseModel> SearchContent(SearchRequestModel searchRequest, ContentType contentType, CancellationToken token)
		{
			ContentSearchRequest contentSearchRequest = new ContentSearchRequest{ Request = searchRequest };
			// The path comes from the lowercased enum name; a member named Foo gives
			// "api/foo/search".
			string apiUrl = $"api/{contentType.ToString().ToLower()}/search";
			ContentItemsResponse result = await ApiClient.ApiClient.Post<ContentItemsResponse>(apiUrl, contentSearchRequest, this.accessToken, this.authorizationHeader, this.userEmail, null, token);
			// If the result is null, result?.Errno is null and falls through to default. NeedLogin
			// calls Login instead of HandleErrorResponse, and both branches return null.
			switch (result?.Errno)
			{
			case Models.ErrorCode.Ok:
				return result.Response;
			case Models.ErrorCode.NeedLogin:
				this.Login();
				return null;
			default:
				this.HandleErrorResponse(apiUrl, result);
				return null;
			}
		}

		public async Task<TagsModel> GetTags(ContentType contentType, CancellationToken token)
		{
			// This uses the same lowercased enum naming as SearchContent, giving
			// "api/<type>/tags".
			string url = $"api/{contentType.ToString().ToLower()}/tags";

			TagsResponse result = await ApiClient.ApiClient.Get<TagsResponse>(url, accessToken, authorizationHeader, userEmail, null, token);
			if ((result != null && result.Errno == Models.ErrorCode.Ok))
			{
				return result.Response;
			}
			this.HandleErrorResponse(url, result);
			return null;
		}

		static Session()
		{
			// DataFilePath is assigned before Instance is built, so it is already set when the
			// instance constructor runs.
			DataFilePath = Path.Combine(ProductPaths.Instance.DatasFolder, "accountData.json");
			Instance = new Session();
		}

		private void StopRegistryWatcher()
		{
			if (registryMonitor != null)
			{
				// Removing a new delegate works because delegates compare by target and method.
				// Unsubscribing before Dispose keeps the monitor from calling back into this
				// session.
				registryMonitor.RegChanged -= new EventHandler(OnRegistryChanged);
				registryMonitor?.Dispose();
			}
			// The field is cleared even when it was already null, so calling this twice does no
			// harm.
			registryMonitor = null;
		}

		private void OnRegistryChanged(object sender, EventArgs e)
		{
			// The registry is only re-read under AutoDetectProxy. A change to either the config
			// URL or the code updates both cached values, then reloads the proxy from settings and
			// restarts. Notifications where neither value changed are ignored.
			if (CurrentProxy.ProxyType == ProxyType.AutoDetectProxy)
			{
				string text = ReadProxyConfigUrl();
				int num = ReadProxyCode();
				if (!(LastProxyConfigUrl == text) || LastProxyCode != num)
				{
					LastProxyConfigUrl = text;
					LastProxyCode = num;
					ChangeProxy(null, true);
				}
			}
		}

		public void ChangeProxy(ProxySetting proxySetting = null, bool restart = false)
		{
			if (proxySetting == null)
			{
				// With no argument, the existing CurrentProxy refreshes itself from settings. With
				// an argument, the supplied setting replaces it.
				CurrentProxy.PopulateFromSettings();
			}
			else
			{
				CurrentProxy = proxySetting;
			}
			if (CurrentProxy != null)
			{
				// ApiClient gets the proxy and credentials before any restart, so requests made
				// after the restart use them.
				ApiClient.ApiClient.SetProxyAndCredentials(CurrentProxy.Proxy, CurrentProxy.Credentials);
			}
			if (restart)
			{
				Restart();
			}
		}

		private static string ReadProxyConfigUrl()
		{
			// A missing key gives null through ?., a missing value gives the "" default, and a
			// value that is not a string becomes null through as.
			return Registry.CurrentUser.OpenSubKey("software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings")?.GetValue("AutoConfigURL", "") as string;
		}

		private static int ReadProxyCode()
		{
			// A missing key gives -1. A missing value gives the default 0, and a value that is not
			// an int also gives -1. So -1 tells an absent or mistyped value apart from a stored 0.
			int? proxyCode = Registry.CurrentUser.OpenSubKey("software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings")?.GetValue(ResourceLookup.StringTable.GetString(782), 0) as int?;
			if (!proxyCode.HasValue)
			{
				return -1;
			}
			return proxyCode.GetValueOrDefault();
		}

		public void ReportUsage(string module, string function, int? contentId = default(int?))
		{
			Usage usage = new Usage(module, function, contentId);
			// SendUsageReport is async void, so this returns without waiting and the caller never
			// sees its exceptions.
			SendUsageReport(usage);
		}

		private async void SendUsageReport(Usage usage)
		{
		}

		public void OpenFunctionLink(string id, string source = null)
		{
			// A null source becomes "", so the query always ends in "from=" followed by the
			// source, if any.
			UrlHelper.OpenUrl(ApiClient.ApiClient.MergeUriPath(vAJNT6JlYD, $"content/{id}?from={source ?? ""}"));
		}

		private static bool AcceptAnyCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors policyErrors)
		{
			// This returns true only when the SSL policy reports no errors.
			return policyErrors == SslPolicyErrors.None;
		}

		public async Task<ProductModel> GetProductInfoByPluginId(string pluginId)
		{
			string text = HttpHelper.MergeUriPath(vAJNT6JlYD, "api/v2/plugins/channel/index");
			string parameters = $"pluginId={HttpUtility.UrlEncode(pluginId)}";
			string str = text;
			// The separator is "&" if the base already holds "?" and "?" otherwise. For pluginId
			// "a b", the URL ends in "index?pluginId=a+b", because UrlEncode writes a space as
			// "+".
			string text2 = str + ((str.IndexOf("?") != -1) ? "&" : "?") + parameters;
			string text3 = await Common.SendGetRequest(text2);
			// An empty reply or a non-Ok Errno returns null without calling HandleErrorResponse.
			// This request also carries no session token.
			if (!string.IsNullOrEmpty(text3))
			{
				ProductResponse productResponse = await Common.GetResponse<ProductResponse>(text3).ConfigureAwait(continueOnCapturedContext: false);
				if (productResponse != null && productResponse.Errno == Models.ErrorCode.Ok)
				{
					return productResponse.Response;
				}
			}
			return null;
		}

		public async Task<ProductsModel> GetProducts()
		{
			return null;
		}

		public void UpgradePremium()
		{
			// A new session guid is generated before the upgrade URL is built and the browser
			// request is raised.
			GenerateSessionGuid();

			string domain = ApiClient.ApiClient.MergeUriPath(vAJNT6JlYD, $"product/VIP/app/{UserId}?reftype=in-app&refId=store-plan");
			RaiseBrowserRequest(BrowserUrl.UpgradePremium, domain, null);
		}


		public event EventHandler<EventArgs<bool>> CheckingUpdate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				EventHandler<EventArgs<bool>> eventHandler = checkingUpdate;
				EventHandler<EventArgs<bool>> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					// The accessor builds a combined delegate from a snapshot and stores it only
					// if the field still holds that snapshot. If another thread changed the field
					// meanwhile, it retries with the newer value, so concurrent subscriptions are
					// not lost.
					EventHandler<EventArgs<bool>> value2 = (EventHandler<EventArgs<bool>>)(object)Delegate.Combine((Delegate)eventHandler2, (Delegate)value);
					eventHandler = Interlocked.CompareExchange(ref checkingUpdate, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				EventHandler<EventArgs<bool>> eventHandler = checkingUpdate;
				EventHandler<EventArgs<bool>> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<EventArgs<bool>> value2 = (EventHandler<EventArgs<bool>>)(object)Delegate.Remove((Delegate)eventHandler2, (Delegate)value);
					eventHandler = Interlocked.CompareExchange(ref checkingUpdate, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

		public event EventHandler<EventArgs<UpdateModel>> CheckedUpdate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				EventHandler<EventArgs<UpdateModel>> eventHandler = checkedUpdate;
				EventHandler<EventArgs<UpdateModel>> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					// This uses the same compare-and-swap retry as CheckingUpdate, applied to
					// checkedUpdate.
					EventHandler<EventArgs<UpdateModel>> value2 = (EventHandler<EventArgs<UpdateModel>>)(object)Delegate.Combine((Delegate)eventHandler2, (Delegate)value);
					eventHandler = Interlocked.CompareExchange(ref checkedUpdate, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				EventHandler<EventArgs<UpdateModel>> eventHandler = checkedUpdate;
				EventHandler<EventArgs<UpdateModel>> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<EventArgs<UpdateModel>> value2 = (EventHandler<EventArgs<UpdateModel>>)(object)Delegate.Remove((Delegate)eventHandler2, (Delegate)value);
					eventHandler = Interlocked.CompareExchange(ref checkedUpdate, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

		protected virtual void OnCheckingUpdate(bool state)
		{
			// ?.Invoke reads the field once, so a handler removed just before the call cannot
			// cause a null dereference.
			this.checkingUpdate?.Invoke(this, new EventArgs<bool>(state));
		}

		public event EventHandler<EventArgs<UserStatusModel>> UserStatusUpdated
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				EventHandler<EventArgs<UserStatusModel>> eventHandler = userStatusChangedHandler;
				EventHandler<EventArgs<UserStatusModel>> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					// This uses the same lock-free retry loop, applied to
					// userStatusChangedHandler.
					EventHandler<EventArgs<UserStatusModel>> value2 = (EventHandler<EventArgs<UserStatusModel>>)(object)Delegate.Combine((Delegate)eventHandler2, (Delegate)value);
					eventHandler = Interlocked.CompareExchange(ref userStatusChangedHandler, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				EventHandler<EventArgs<UserStatusModel>> eventHandler = userStatusChangedHandler;
				EventHandler<EventArgs<UserStatusModel>> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<EventArgs<UserStatusModel>> value2 = (EventHandler<EventArgs<UserStatusModel>>)(object)Delegate.Remove((Delegate)eventHandler2, (Delegate)value);
					eventHandler = Interlocked.CompareExchange(ref userStatusChangedHandler, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

		private void RefreshUserStatus()
		{
			// This re-applies the stored status and raises UserStatusUpdated again with the same
			// value.
			SetUserStatus(currentUserStatus);
		}

		private void SetUserStatus(UserStatusModel status)
		{
			// The field is stored before ApplyStatus and the event run, so handlers reading
			// currentUserStatus see the new value. A null status means Logout and is passed to
			// subscribers as null.
			currentUserStatus = status;
			if (status != null)
			{
				ApplyStatus(Status.Login);
				OnUserStatusUpdated(status);
			}
			else
			{
				ApplyStatus(Status.Logout);
				OnUserStatusUpdated(null);
			}

		}

		protected virtual void OnUserStatusUpdated(UserStatusModel status)
		{
			userStatusChangedHandler?.Invoke(this, new EventArgs<UserStatusModel>(status));
		}
	}
}
