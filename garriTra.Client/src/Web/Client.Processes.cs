using Flurl;
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.ViewModels;
using garriTra.Core;
using garriTra.Helpers;
using garriTra.Models.Event;
#if CLIENT_OBFUSCATED // the obfuscated version's members, declared nowhere
using garriTra.Models.Globalization.TranslateEngine.Bing;
#endif
using garriTra.Models.Session;
#if CLIENT_OBFUSCATED
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using Microsoft.Office.Interop.PowerPoint;
#endif
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Client.Web
{
    public partial class Client : garriTra.Models.Session.IClient, IDisposable
    {
#if CLIENT_OBFUSCATED // the obfuscated version's members (its fields are declared nowhere); the pipe
        // members below are built, on the built client's fields
        public event EventHandler<garriTra.Models.Event.PropertyChangedEventArgs<IUser>> UserChanged
        {
            add { userChanged += value; }
            remove { userChanged -= value; }
        }

        public event EventHandler<garriTra.Models.Event.PropertyChangedEventArgs<IUserPermissions>> PermissionsChanged
        {
            add { userPermissionsChanged += value; }
            remove { userPermissionsChanged -= value; }
        }

        public event EventHandler<garriTra.Models.Event.PropertyChangedEventArgs<ISubscriptions>> UserSubscriptionChanged
        {
            add { subscriptionsChanged += value; }
            remove { subscriptionsChanged -= value; }
        }

        public async Task RefreshUserProfile(CancellationToken token = default(CancellationToken), bool forceEvents = false)
        {
            var profile = await Get<ProfileModel>("/profile", token);
            // The user is set before the permissions, so UserChanged handlers run while
            // Session.Permissions still holds the previous value.
            await this.SetUser(profile.User, forceEvents);
            await this.SetUserPermissions(profile.Permission);
        }

        private void SetUserTokenFromLocalVault()
        {
            var userToken = UserTokenManager.Instance.Value;
            Session.SetSession(userToken?.SessionId);
        }

        private void SaveUserTokenInLocalVault(garriTra.Client.Models.Http.Response.Body.IUserToken value)
        {
            Session.SetSession(value?.SessionId);
            UserTokenManager.Instance.Save(value);
        }

        private void ResetUserTokenInLocalVault()
        {
            Session.SetSession(string.Empty);
            UserTokenManager.Instance.Reset();
            LocalPortalManager.Instance.Reset();
        }

        private async Task SetUser(IUser newUser, bool forceEvents = false, bool autoEvents = true)
        {
            var oldUser = Session.User;
            Session.User = newUser;
            // Only an OfflineUser reaches the token manager; any other user type, or null, is
            // passed on as null by the "as" cast.
            UserTokenManager.Instance.SetUser(newUser as OfflineUser);

            // Events are skipped when the user did not change: both null, or the old user equals
            // the new one. Equality is decided by the old user's Equals, so a user type without
            // value equality raises an event on every refresh. forceEvents, or autoEvents set to
            // false, always raises it.
            if (!forceEvents && autoEvents && (oldUser == null && newUser == null || oldUser != null && oldUser.Equals(newUser)))
            {
                return;
            }

            userChanged?.Invoke(this, new garriTra.Models.Event.PropertyChangedEventArgs<IUser>(oldUser, newUser));
        }

        private async Task SetUserPermissions(IUserPermissions newUserPermissions)
        {
            var oldUserPermissions = Session.Permissions;
            Session.Permissions = newUserPermissions;

            // Permissions have no force flag: an equal or still-null value never raises
            // PermissionsChanged.
            if (oldUserPermissions == null && newUserPermissions == null || oldUserPermissions != null && oldUserPermissions.Equals(newUserPermissions))
            {
                return;
            }

            userPermissionsChanged?.Invoke(this, new garriTra.Models.Event.PropertyChangedEventArgs<IUserPermissions>(oldUserPermissions, newUserPermissions));
        }

        static Client()
        {
            njntErKoXO = TimeSpan.FromDays(1);
            XIntCue8yM = TimeSpan.FromHours(1);
        }

#endif

        private Process StartPComponent(string processName, string fileName, string arguments)
        {
            Process process = null;

            try
            {
                // An already running process with this name is reused and not started again, so
                // only one instance of each helper runs. Failures are logged and give null, so
                // callers must handle a null process.
                process = Process.GetProcessesByName(processName).FirstOrDefault();
                if (process == null)
                {
                    process = Process.Start(new ProcessStartInfo(Path.Combine(ProductPaths.AppDomainFolder, fileName), arguments));
                }

                if (process != null)
                {
                    // Without EnableRaisingEvents the Exited handlers that callers attach would
                    // never fire.
                    process.EnableRaisingEvents = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "fail to start " + fileName);
            }

            return process;
        }

        private void StartWebBrowser()
        {
            var process = StartPComponent("garriTra.Client.WebBrowser", "garriTra.Client.WebBrowser.exe", "");
            if (process != null)
            {
                process.Exited += WebBrowser_Exited;
            }
        }

        private void WebBrowser_Exited(object s, EventArgs e)
        {
            webBrowserService = null;
        }

        private void StartServer()
        {
            var process = StartPComponent("garriTra.Client.Server", "garriTra.Client.Server.exe", "");
            if (process != null)
            {
                process.Exited += Server_Exited;
            }
        }

        private void Server_Exited(object s, EventArgs e)
        {
#if CLIENT_OBFUSCATED
            ClearConversationPileThread();
#endif

            serverService = null;
        }

        private void StartClientService()
        {
            // An open host is kept as is. A host in any other state is closed and rebuilt, and if
            // that fails the field is left null so the next call tries again.
            if (serverServiceHost?.State == CommunicationState.Opened)
            {
                return;
            }

            try
            {
                serverServiceHost?.Close();

                serverServiceHost = new ServiceHost(this.clientService, new Uri(clientServiceAddress));

                // ReceiveTimeout of TimeSpan.MaxValue keeps idle pipe sessions from being dropped
                // by the binding's default receive timeout.
                var nBinding = new NetNamedPipeBinding
                {
                    ReceiveTimeout = TimeSpan.MaxValue,
                };

                serverServiceHost.AddServiceEndpoint(typeof(garriTra.Client.Shared.IClientService)
                    , nBinding, "");

                serverServiceHost.Open();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "fail to start client service");
                serverServiceHost = null;
            }
        }

#if CLIENT_OBFUSCATED
        private void FinalizeWebBrowserService()
        {
            try
            {
                // The task is not awaited, so this catch only sees exceptions thrown before the
                // first await; later failures are not logged here.
                StopWebBrowserService().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "finalize to stop web browser service");
            }
        }

        internal static string GetTempFolder()
        {
            try
            {
                return garriTra.Client.Properties.Settings.Default.TempFolder;
            }
            catch (Exception)
            {
                return ProductPaths.DefaultTempFolder;
            }
        }

        private async Task StopWebBrowserServiceIfInstalled()
        {
            var webBrowserServicePath = ProductPaths.WebBrowserProgramFilePath;
            // Stopping is skipped when the web browser program file is not on disk.
            if (!File.Exists(webBrowserServicePath))
            {
                return;
            }

            await StopWebBrowserServiceOnce().ConfigureAwait(false);
        }

        private async Task<IAdvertisementWithIcon> GetAdvertisementWithIcon(CancellationToken token)
        {
            ExtendAdvertisementModel adModel = null;
            try
            {
                adModel = await FetchExtendAdvertisementsSequence(token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "fail to fetch extend advertisement");
            }

            if (adModel == null)
            {
                return null;
            }

            // The list is shuffled to pick a random entry, and only items of type Advertisement
            // are taken.
            var ad = adModel.Advertisements.Shuffle().OfType<Advertisement>().FirstOrDefault();
            if (ad == null)
            {
                return null;
            }

            var cacheIconPath = await GetRemoteImageAsync(ad.Icon, token);
            // An advertisement whose icon could not be cached is dropped, so the caller never gets
            // an item without a local icon path.
            if (string.IsNullOrWhiteSpace(cacheIconPath))
            {
                return null;
            }

            return new AdvertisementWithIcon
            {
                Body = ad.Body,
                Icon = cacheIconPath,
                NavigateUri = ad.NavigateUri,
                ServiceUri = ad.ServiceUri
            };
        }

        private void ShowIntroductionPage()
        {
            var application = this.addin?.Application;
            if (application == null)
            {
                return;
            }

            // The welcome view is shown even when the introduction file is missing; only opening
            // the presentation depends on the file.
            var requestedViewModel = Mvx.IoCProvider.IoCConstruct<WelcomeViewModel>();
            Mvx.IoCProvider.Resolve<IMvxNavigationService>()?.Navigate(requestedViewModel);

            if (!System.IO.File.Exists(ProductPaths.IntroductionFilePath))
            {
                return;
            }

            // A copy of the introduction that is already open is reused, matched by full path
            // ignoring case, so it is not opened twice.
            var presentation = ((_Application)application).Presentations.OfType<Presentation>().FirstOrDefault(item => string.Equals(item.FullName, ProductPaths.IntroductionFilePath, StringComparison.OrdinalIgnoreCase));
            if (presentation == null)
            {
                presentation = ((_Application)application).Presentations.Open(ProductPaths.IntroductionFilePath, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);
            }

            // When the presentation has no document window, the welcome window is placed at screen
            // point 0,0.
            var point = new System.Windows.Point();
            var window = ((_Presentation)presentation).Windows.OfType<DocumentWindow>().FirstOrDefault();
            if (window != null)
            {
                // The document window is maximised first so that its point 0,0 maps to the
                // top-left screen pixel where the welcome window is then placed.
                window.WindowState = Microsoft.Office.Interop.PowerPoint.PpWindowState.ppWindowMaximized;
                point.X = window.PointsToScreenPixelsX(0);
                point.Y = window.PointsToScreenPixelsY(0);
            }

            var wnd = ((HWndView<System.Windows.Window, MetroMvxWindowPresentationAttribute>)Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>().GetHWndWindow(requestedViewModel))?.View;
            if (wnd != null)
            {
                wnd.Left = point.X;
                wnd.Top = point.Y;
                wnd.WindowState = System.Windows.WindowState.Maximized;
            }

            // The ribbon is read without the null check used above on the same field.
            addin.Ribbon.ActivateTab("RibbonTabiSlide");
        }

        private void NotifyConfigurationServiceStatusChange(bool isAnyServicesFailure)
        {
            configurationServiceStatusChanged?.Invoke(this, new EventArgs<bool>(isAnyServicesFailure));
        }

        private void NotifyConfigurationServiceFailure(Task task)
        {
            // Any faulted configuration service task is reported as a failure, and the task itself
            // is not looked at.
            NotifyConfigurationServiceStatusChange(true);
        }

        private void NotifyConfigurationServiceStatusChanging(bool isAnyServicesFailure)
        {
            configurationServiceStatusChanging?.Invoke(this, new EventArgs<bool>(isAnyServicesFailure));
        }

        private void NotifyConfigurationServiceRecovering(Task task)
        {
            // Recovery raises the "changing" event with false, not the status change event.
            NotifyConfigurationServiceStatusChanging(false);
        }

        private async Task<TrackingModel> GetGlobalization(CancellationToken cancellationToken)
        {
            var response = await Address.cv.BaseUri<TrackingModel>().AppendPathSegment("/globalization").GetJsonAsync<TrackingModel>(cancellationToken).ConfigureAwait(false);

            // The batchsource field holds a JSON string that is parsed again into the shared
            // translate model used by the presenter text.
            var model = Newtonsoft.Json.JsonConvert.DeserializeObject<TranslateModel>(response.batchsource);
            garriTra.Models.Presenter.TextMeta.TranslateModel = model;

            return response;
        }
#endif
    }
}
