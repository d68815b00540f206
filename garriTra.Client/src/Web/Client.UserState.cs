/*
 * Keeps the client's current user and permissions in step with new values and raises the matching
 * change notifications. UpdateUser compares the old user with the new one before replacing it,
 * then runs sign-in or sign-out handling, the user-changed notifications and, when subscriptions
 * differ, a cache clear, re-subscription and ribbon ad refresh. The ribbon ad and tracking data
 * are fetched by GET through the shared Request helper, and only the response body is returned.
 */
namespace garriTra.Client.Web
{
    using System;
    using System.Collections.Concurrent;
    using System.Net.Http;
    using System.Runtime.Caching;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using garriTra.Client.Models.Http.Response.Body;
    using garriTra.Client.Models.Http.Response.Header;
    using garriTra.Client.Models.Track;
    using garriTra.Client.Notify.Session;
    using garriTra.Client.Providers;
    using garriTra.Client.Shared;
    using garriTra.Client.Utils;
    using garriTra.Client.ViewModels.Ads;
    using garriTra.Core.Extensions;
    using garriTra.Core.Utils;
    using garriTra.Helpers.Extensions;
    using garriTra.Models.Event;
    using garriTra.Models.Product;
    using garriTra.Models.Session;
    using garriTra.Models.Subscription;
    using Microsoft.Office.Core;
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.Exceptions;
    using MvvmCross.Logging;
    using MvvmCross.Platforms.Wpf.Core;
    using Nito.AsyncEx;
    using Vanara.PInvoke;
    using CancellationToken = System.Threading.CancellationToken;
    using Console = System.Console;

    /// <summary>
    /// The web client.
    /// </summary>
    public partial class Client : IClient
    {
        /// <inheritdoc />
        public async Task UpdateUser(IUser newUser, bool autoEvents = true, bool forceEvents = false)
        {
            // All flags are taken from the old user before User is overwritten below; computed
            // afterwards, every comparison would see the new user on both sides.
            var currentUser = User;
            var changedUser = !Equals(newUser, currentUser);
            var currentSub = newUser?.Subscriptions;
            var newSub = currentUser?.Subscriptions;
            var changedSub = !Equals(currentSub, newSub);
            // Example: old user null and new user set gives signing in true and changed user true,
            // so both OnSignIn and the user-changed notifications run when autoEvents is true.
            var userSigningIn = currentUser is null && !(newUser is null);
            var userSigningOut = !(currentUser is null) && newUser is null;

            User = newUser;

            // Loads the embed portal before raising the event, so handlers already see the
            // refreshed portal.
            async Task OnChangedUser()
            {
                await GetEmbedPortal(default(CancellationToken));
                PropertyChangedUser?.Invoke(this,
                    new PropertyChangedEventArgs<IUser>(currentUser, newUser));
                NotifyUserChanged();
            }

            if (userSigningIn && autoEvents)
            {
                await OnSignIn(newUser);
            }
            if (userSigningOut && autoEvents)
            {
                await OnSignOut(currentUser);
            }

            // This reads as (changedUser && autoEvents) || forceEvents, so forceEvents raises the
            // notifications even when autoEvents is false or nothing changed.
            if (changedUser && autoEvents || forceEvents)
            {
                await OnChangedUser();
            }
            if (changedSub && autoEvents || forceEvents)
            {
                // clear cache.
                ClearCache(null, null);
                // only re-subscribed when subscriptions changed.
                ReSubscribe();
                RefreshRibbonAdvertisement();
            }
        }

        /// <inheritdoc />
        public async Task UpdateUserPermissions(IUserPermissions newUserPermissions)
        {
            // Permissions is always replaced, but the event fires only when the old and new values
            // are not equal.
            var currentUserPermissions = Permissions;
            var changedPermissions = !Equals(newUserPermissions, currentUserPermissions);
            Permissions = newUserPermissions;
            if (changedPermissions)
            {
                PropertyChangedUserPermissions?.Invoke(this,
                    new PropertyChangedEventArgs<IUserPermissions>(currentUserPermissions, newUserPermissions));
            }
            // Only keeps the method async; no asynchronous work happens here.
            await Task.CompletedTask;
        }

        private async Task<IAdvertisementWithIcon> GetBottomAdvertisement(CancellationToken token)
        {
            var url = "/ads/ribbon";
            var response = await Request<Response<AdvertisementWithIconModel>>(HttpMethod.Get, url, null, token);
            // Only the Body of the response wrapper is passed on.
            return response.Body;
        }

        /// <inheritdoc />
        public async Task RefreshRibbonAdvertisement()
        {
            // Any failure, including from the wait or the request, is logged and swallowed, so
            // callers never see an exception.
            try
            {
                // The fetch waits on _refreshRibbonAdLimit first, so refresh calls are gated by
                // that limiter.
                await _refreshRibbonAdLimit.WaitAsync();
                var model = await GetBottomAdvertisement(CancellationToken.None);
                SendRibbonAdvertisement(model);
            }
            catch (Exception e)
            {
                _logger.Error(e, "fail to get ribbon ads.");
            }
        }

        public async Task<TrackingModel> GetTrackingModel(CancellationToken cancellationToken)
        {
            var url = "/track";
            var response = await Request<Response<TrackingModel>>(
                HttpMethod.Get, url, null, cancellationToken);
            return response.Body;
        }
    }
}
