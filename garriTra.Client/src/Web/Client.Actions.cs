/*
 * Handles the actions a server attaches to API responses, and wraps the content-upload endpoints.
 * HandleApiResultAsync runs a request. For RefreshAuth or RefreshTime actions it renews tokens or
 * syncs the clock, then returns the result of the retry delegate. Other actions go to
 * HandleAction, which either runs the matching task at once or, when a dialog is attached, shows
 * it on the main thread through ShowMessageAsync and ties the task to the OK button. The upload
 * methods build relative URLs and return the response body.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Base;
using Newtonsoft.Json;
using Nito.AsyncEx;
using garriTra.Client.Models.Http.Request.Headers;
using garriTra.Core.Common.Models.Types.Enums;
using garriTra.Core.Common.Services.IO;
using garriTra.Helpers.Metronia;
using garriTra.Helpers.WindowHelper;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Models.Session.Notices;
using System.Threading;
using System.Web;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Vanara.PInvoke;
using Version = garriTra.Core.Common.Enums.Version;
using garriTra.Client.Models.Http.Request.Body;
using Console = garriTra.Utils.Console;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Helpers;
using garriTra.Theme.Core.Controls.DialogWindows;
using static garriTra.Core.Common.Helpers.EnumHelper;
using System.Windows;
using garriTra.Theme.Extensions;

namespace garriTra.Client.Web
{
    public partial class Client : IClient, IDisposable
	{
		private async Task HandleAction(IAction action)
		{
			if (action == null)
			{
				return;
			}

			// Stays null for unlisted kinds and for DbxFileSwitch. DbxFileSwitch runs its steps
			// right here, before any dialog is shown, so its dialog only shows a message and OK
			// runs nothing.
			Func<Task> actionFunc = null;
			switch (action.Type)
			{
				case ActionKind.UpdateClient:
				case ActionKind.UpdateOffice:
					actionFunc = Update;
					break;
				case ActionKind.DeleteEntity:
					actionFunc = DeleteEntity;
					break;
				case ActionKind.Logout:
					actionFunc = Logout;
					break;
				case ActionKind.DbxFileSwitch:
					// Order matters: disconnect first, then clear user state, then log in again.
					await DisconnectDbxAsync();
					ResetUserState();
					await LoginDbxAsync(null, true, true);
					break;
			} 

			var dialog = action.Dialog;
			if (dialog == null)
			{
				if (actionFunc != null)
				{
					await actionFunc();
				}
				return;
			}

			// The dialog touches WPF windows, so it is dispatched to the main thread and awaited
			// until it closes.
			await Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(async () =>
			{
				await ShowMessageAsync(dialog.Title, dialog.Message, 
					isModal: true, 
					okContent: dialog.OkContent, 
					cancelContent: dialog.CancelContent, 
					okAction: actionFunc);
			});
		}

		private async Task<TResponse> HandleApiResultAsync<TResponse>(Func<Task<TResponse>> get, CancellationToken token, Func<Task<TResponse>> retry) where TResponse : IResponse
		{
			var result = await get();
			if (result == null)
			{
				return default;
			}

			// True only when Actions is non-null and has at least one entry.
			var isHandling = result?.Actions?.Any() == true;
			if (isHandling)
			{
				foreach (var action in result.Actions)
				{
					switch (action.Type)
					{
						// The first refresh action returns from the whole method, so later actions
						// in the list are never handled. The retry result is returned as it is.
						case ActionKind.RefreshAuth:
							RemoveTokens();
							ResetUserState();
							await GetTokenImp(token);
							return await retry();
						case ActionKind.RefreshTime:
							Session.SyncTime(result.Time);
							return await retry();
					}

					// Reached only for actions that are not refresh kinds, one at a time in list
					// order.
					await HandleAction(action);
				}
			}

			var error = result?.Error;
			// A nonzero error code is thrown only when no actions came back; otherwise the result
			// is returned with its error still set.
			if (error != null && error.Code != 0 && !isHandling)
			{
				// The error traces are serialized to JSON and carried as the inner exception's
				// message.
				var exception = new Exception(JsonHelper.SerializeObject(error.Traces));
				throw new HttpException(error.Code, error.Message, exception);
			}

			return result;
		}

		private async Task<bool> ShowMessageAsync(string title, 
			string message, 
			bool isModal = false, 
			MessageDialogStyle style = default, 
			string okContent = null, 
			string cancelContent = null, 
			Func<Task> okAction = null)
		{
			var wHandle = User32.GetForegroundWindow();
			MetroWindow window = null;
			// When modal, picks the visible, enabled MetroWindow that is in the foreground,
			// falling back to the first such window. When not modal, window stays null.
			if (isModal)
			{
				var windows = Application.Current.Windows.OfType<MetroWindow>()
					.Where(w => 
						w.Visibility == Visibility.Visible && 
						w.IsEnabled == true)
					.ToList();

				window = windows.FirstOrDefault(w =>
					WindowHelper.GetWindowHandle(w) == wHandle) ??
							windows.FirstOrDefault();
			}
			
			// The style parameter is ignored. For example, cancelContent "Cancel" gives an OK and
			// Cancel dialog, while null or whitespace gives OK only.
			var style2 = !string.IsNullOrWhiteSpace(cancelContent) ? 
				MessageDialogStyle.AffirmativeAndNegative : MessageDialogStyle.Affirmative;

			var result = await DialogWindowManager.ShowMessageWindowAsync(window, 
				title: title,
				message: message, 
				style: style2,
				settings: new MetroDialogSettings() 
				{ 
					AffirmativeButtonText = okContent,
					NegativeButtonText = cancelContent
				});

			// With an OK-only dialog, okAction runs whatever the dialog returns. The method
			// returns true only when okAction ran, so a confirmed dialog with no okAction returns
			// false.
			if ((style2 == MessageDialogStyle.Affirmative || result == MessageDialogResult.Affirmative) && okAction != null)
			{
				await okAction();
				return true;
			}

			return false;
		}

		public async Task<IUploadSpaces> GetSpaceAsync(CancellationToken token = default)
		{
            const string url = "/contents/upload/spaces";
			var response = await Request<Response<UploadSpacesModel>>(HttpMethod.Get, url, null, token);
			return response.Body;
		}

		public async Task<IUploadPermission> GetPermissionAsync(string spaceId, ContentKind type, CancellationToken token = default)
		{
			// The enum name is lowercased in the path; spaceId is inserted without escaping.
			var url = $"/contents/upload/{spaceId}/{type.ToString().ToLower()}/permission";
			var response = await Request<Response<UploadPermissionModel>>(HttpMethod.Get, url, null, token);
			return response.Body;
		}

		public async Task<IUploads> GetUploadsAsync(string spaceId, ContentKind type, int start, int size, CancellationToken token = default)
		{
			// start and size go straight into the query string without range checks.
			var url = $"/contents/upload/{spaceId}/{type.ToString().ToLower()}?start={start}&size={size}";
			var response = await Request<Response<UploadsModel>>(HttpMethod.Get, url, null, token);
			return response.Body;
		}

		public async Task<IUploadResult> UploadAsync(string spaceId, ContentKind type, string filePath, CancellationToken token = default)
		{
			var url = $"/contents/upload/{spaceId}/{type.ToString().ToLower()}";
			// Maps the form field "file" to a local path, which Upload sends with PUT.
			var files = new Dictionary<string, string> { { "file", filePath } };
			var response = await Upload<Response<UploadResultModel>>(HttpMethod.Put, url, files, token);
			return response.Body;
		}
	}
}
