/*
 * Fetches per-session data from the server and acts on it: an analytics tracker id, the latest
 * update package, and the signed-in user with their permissions. Each call goes through the shared
 * Request helper against a relative URL and reads the body of a Session.Response. The update
 * result is stored in Update and raised through UpdateEvent, and it may open the about window.
 * Refreshing the user applies the account first and the permissions after it.
 */
using Flurl;
using Flurl.Http;
using garriTra.Client.Models.Http;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Models.Track;
using garriTra.Client.Helpers;
using garriTra.Client.ViewModels.Token;
using garriTra.Client.Views;
using garriTra.Client.Views.Tracker;
using garriTra.Core;
using garriTra.Models.Event;
using garriTra.Models.Exceptions;
using garriTra.Models.Extensons;
using garriTra.Models.General;
using garriTra.Models.Report;
using garriTra.Models.Session;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.Core;
using MvvmCross.Logging;
using MvvmCross.Platforms.Wpf.Views;
using Nito.AsyncEx.Synchronous;
using System;
using System.Net.Http.Headers;
using System.Runtime.Caching;
using System.Threading;
using System.Threading.Tasks;
using UrlCombineNamespace;
using static Nito.AsyncEx.AsyncContext;
using EmbedPortalModel = garriTra.Client.Models.Http.Response.Body.EmbedPortalModel;
using LogoModel = garriTra.Client.Models.Http.Response.Body.LogoModel;
using LogoModelModel = garriTra.Client.Models.Http.Response.Body.LogoModel.Model;
using QuestionnaireModelModel = garriTra.Client.Models.Http.Response.Body.QuestionnaireModel.Model;
using PrefetchTokenViewModel = garriTra.Client.ViewModels.Portal.Start.PrefetchTokenViewModel;
using ProjectType = garriTra.Client.Models.Http.Response.Body.EmbedPortalModel.ProjectType;
using SocialAction = garriTra.Client.Models.Http.Response.Body.QuestionnaireModel.SocialAction;
using System.Net.Http;
using System.Windows;
using garriTra.Client.ViewModels.Start;
using garriTra.Client.Extensions;
using garriTra.Client.Views.Account;
using garriTra.Client.ViewModels.Start.Home;
using garriTra.Models.Lang;
using garriTra.Client.Models.Users;
using garriTra.Client.Models.Extenstions;

#pragma warning disable CS8632
namespace garriTra.Client.Web
{
    /// <summary>
    /// 渐进式 Web 客户端
    /// </summary>
    public partial class Client : IClient, IDisposable
    {
        /// <summary>
        /// 启动统计跟踪
        /// </summary>
        private async Task PrefetchToken(CancellationToken token)
        {
            // Any failure while getting the tracker is logged and swallowed, so startup goes on;
            // Tracker then keeps whatever value it had before.
            try
            {
                var tracker = (await this.GetTracker(token)).Id;
                // A null, empty or whitespace id sets Tracker to null, which turns tracking off.
                // Otherwise the tracker is bound to the host of the session's full URL.
                Tracker = string.IsNullOrWhiteSpace(tracker) ? null : new GoogleAnalyticsTracker(Session.GetFullUrl().Host, tracker);
            }
            catch (Exception e)
            {

                Log.Error(e, "fail to start track");
            }
        }

        /// <summary>
        /// 获取更新信息
        /// </summary>
        private async Task<IUpdate> GetUpdate(CancellationToken token)
        {
            var url = "/package/latest";
            // The user's saved update level is wrapped in a model and passed to Request along with
            // the URL.
            var level = new UpdateLevelModel(LoadUpdateSetting());

            // This call passes an explicit 30-second timeout. The user and permission calls rely
            // on Request's default instead.
            var response = await Request<Session.Response<UpdateModel>>(HttpMethod.Get, url, level, token, TimeSpan.FromSeconds(30));
            var body = response.Body;
            // The body goes through ShowErrorMessage before it is returned, so the caller gets it
            // after any message has been handled.
            await ShowErrorMessage(body);
            return body;
        }

        /// <summary>
        /// 检测并显示更新信息
        /// </summary>
        private async Task CheckAndShowUpdate(IUpdate update)
        {
            // Update is assigned even when the argument is null, which clears any earlier value.
            Update = update;
            if (update is not null)
            {
                // Subscribers are notified of every non-null update, whether or not the window is
                // shown afterwards.
                UpdateEvent?.Invoke(this, new EventArgs<IUpdate>(update));

                // 读取用户设置等级
                var level = LoadUpdateSetting();

                // All three checks must pass. With a saved level of 2 and an update level of 1,
                // the first check passes. With a saved level of 0 and an update level of 1, no
                // window opens. The version must also be newer than ProductInfos.Version and not
                // marked as skipped.
                if (level >= update.Level && update.HasNewVersion(ProductInfos.Version) && !ClientVersionHelper.GetIsSkippedVersion(update.Version))
                {
                    await ShowAboutWindow(true);
                }
            }
        }

        /// <summary>
        /// 获取用户账户信息
        /// </summary>
        private async Task<UserModel> GetUserAsync(CancellationToken token)
        {
            var url = "/user";
            var response = await Request<Session.Response<UserModel>>(HttpMethod.Get, url, token: token);
            return response.Body;
        }

        /// <summary>
        /// 获取用户权限
        /// </summary>
        private async Task<UserPermissionsModel> GetUserPermissionsAsync(CancellationToken token)
        {
            var url = "/user/permissions";
            var response = await Request<Session.Response<UserPermissionsModel>>(HttpMethod.Get, url, token: token);
            return response.Body;
        }

        /// <summary>
        /// 刷新用户信息及权限
        /// </summary>
        private async Task RefreshUserAsync(CancellationToken token, bool forceEvents = false)
        {
            var user = await GetUserAsync(token);
            // The user change is applied, with forceEvents forwarded, before permissions are
            // requested. If the permission call then fails, the new user stays applied.
            await OnUserChanged(user, forceEvents, true);
            // The permission request starts only after OnUserChanged completes, so the two
            // requests run one after the other, not in parallel.
            var permissions = await GetUserPermissionsAsync(token);
            await ApplyPermissionsAsync(permissions);
        }
    }
}
#pragma warning restore CS8632
