using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Pipes;
using System.Net.Http;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using Flurl;
using garriTra.Models.Session;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Platforms.Wpf;
using MvvmCross.Platforms.Wpf.Presenters;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Platforms.Wpf.Views;
using Newtonsoft.Json;
using Nito.AsyncEx;
using garriTra.Client.Models.Http.Request;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Report;
using garriTra.Client.Properties;
using MahApps.Metro.Controls;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using FileMode = System.IO.FileMode;

namespace garriTra.Client.Web
{
    public partial class Client : IClient, IDisposable
    {
        public async Task Open()
        {
            // A session still running, or a leftover cancellation source, is closed first so only
            // one session task runs at a time.
            if (_sessionTask != null && _sessionTask?.IsCompleted == false || _sessionCancellation != null)
                await Close();

            _sessionCancellation = new CancellationTokenSource();
            var cancellationToken = _sessionCancellation.Token;
            _sessionTask = Task.Run(async () =>
            {
                try
                {
                    Log.Info("hook ready and busy changed");
                    HookReadyChanged();
                    HookBusyChanged();

                    Log.Info("start to open session");

                    bool isOpened;
                    try
                    {
                        // The && short-circuits, so sign-in is attempted only after the pipe has
                        // opened.
                        // The client is online while the web service answers the pipe, signed in or not.
                        isOpened = SetOnline(await OpenPipeAsync(cancellationToken)) && await SignInAsync(cancellationToken);
                    }
                    catch (Exception)
                    {
                        // Readiness (and being online) is cleared before rethrowing; the outer catch
                        // then closes the session.
                        SetOnline(false);
                        SetReady(false);
                        throw;
                    }

                    if (isOpened)
                    {
                        // success process
                        await InitializeSessionAsync(cancellationToken);
                        ApplySession();
                        await LoadSettingsAsync(cancellationToken);
                        StartHeartbeat();
                        RegisterHandlers();
                        await RefreshUserProfile(cancellationToken, true);
                        // Open completion is signalled before the update checks, so
                        // HandlingActions can go ahead without waiting for them.
                        _openCompleted.Set();
                        Log.Info("session is ready");
                        _sessionReady.Set();

                        // Update failures are only logged; the session stays open and the sign-in
                        // event is still tracked.
                        try
                        {
                            await CheckUpdatesAsync(cancellationToken);
                            await GetLatestPackage(cancellationToken);
                            Log.Info("open session completely");
                        }
                        catch (Exception exception)
                        {
                            Log.Error(exception, "fail to get updates");
                        }

                        Tracker?.TrackEvent(EventCategory.SignIin, EventAction.Loaded, null);
                    }
                    else
                    {
                        // fail process
                        await Close();
                    }
                }
                catch (Exception exception)
                {
                    await Close();
                    SetReady(false);
                    Log.Error(exception, "fail to open session");
                }
                finally
                {
                    // Signalled in every outcome, including failure, so anything waiting on open
                    // completion is always released.
                    _openCompleted.Set();
                }
            }, cancellationToken);
        }

        public async Task Close()
        {
            try
            {
                await ClosePipeAsync();
                
                // Cancellation happens after the pipe is closed. Nulling the source lets the next
                // Open skip its own Close.
                _sessionCancellation?.Cancel();
                _sessionCancellation = null;
                UnhookReadyChanged();
                UnhookBusyChanged();
                
                Tracker?.TrackEvent(EventCategory.SignIin, EventAction.Unloaded, null);
            }
            catch (Exception e)
            {
                Log.Error(e, "fail to close session");
            }
        }

        private async Task Reconnect()
        {
            // Close must finish before Open so the old session's hooks and token are not left
            // alongside the new ones.
            await Close();
            await Open();
        }

        private async Task HandlingActions()
        {
            // Portal actions are run only while no user is signed in, and only after the open
            // attempt has finished.
            if(!IsSignedIn())
            {
                var action = EmbedPortal?.Main?.Action;
                if (action != null)
                {
                    await _openCompleted.WaitAsync();
                    await HandleAction(action);
                }
            }
        }

        private async Task logout()
        {
            await BeforeSignOutAsync();
            // The server sign-out is sent only for a signed-in user; local data and the pipe are
            // cleared either way.
            if (IsSignedIn())
            {
                string uri = "/user/sign-out";
                await Request<Response<dynamic>>(HttpMethod.Post, uri);
            }
            ClearUserData();
            await ClosePipeAsync(null, true, true);
        }

        private async Task<IEmbedPortalModel> FetchEmbedPortal(CancellationToken token)
        {
            const string uri = "/embed/portal";
            var response = await Request<Response<EmbedPortalModel>>(HttpMethod.Get, uri, null, token);
            // The fetched portal is cached on the client as well as returned.
            return this.EmbedPortal = response.Body;
        }

#if CLIENT_TRACKER // the tracker with a Builder (037 GoogleAnalytics) is not built yet
        private async Task token(string code, CancellationToken token)
        {
            try
            {
                const string uri = "/embed/token";
                var request = new TokenRequest()
                {
                    code = code
                };
                var response = await Request<Response<UserTokenModel>>(HttpMethod.Put, uri, request, token);
                // Code and Token are stored only after the token request succeeds; a failure
                // leaves the previous values untouched.
                this.Code = code;
                this.Token = response.Body;
                // The partition is the local time in sortable "s" format, yyyy-MM-ddTHH:mm:ss, so
                // it changes with each token grant.
                Partition = DateTime.Now.ToString("s");
                var spn = await GetSpnAsync();
                this.Tracker.Builder.SetDataSource(spn);
            }
            catch (Exception)
            {
                throw;
            }
        }
#endif
    }
}
