/*
 * Hooks an About button into the Office ribbon. The plugin builds a RibbonButtonsOnlineManager
 * keyed to the current update channel and forwards every RibbonButtonAbout callback to it. An
 * UpdateChannelMessage replaces the manager and refreshes it, so later callbacks reach the new
 * instance. When the manager reports its loaded buttons, OnButtonsLoaded checks the client's
 * update settings, then runs the About action and the first button's action. Initialize and
 * Terminate both wait for Session.CompleteCom, and Terminate drops the subscription the
 * constructor made.
 */
using garriTra.Client.About.Helpers;
using garriTra.Client.About.Models;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Models.Ribbon;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Client.Session.ServiceContract;
using IClient = garriTra.Models.Client.Session.IClient;

namespace garriTra.Client.About
{
    [Plugin(990)]
    public class Plugin : IPlugin
    {
        private readonly IClient client;

        /// <summary>
        /// Kept so Terminate can unsubscribe the same handler from the same messenger.
        /// </summary>
        private readonly IMvxMessenger messenger;

        /// <summary>
        /// Replaced on each channel change, and every ribbon callback reads this field when it is
        /// called.
        /// </summary>
        private RibbonButtonsOnlineManager ribbonButtons;

        public Plugin(IClient client)
        {
            this.client = client;
            this.messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // PublisherThread runs the handler on whichever thread publishes the message, without
            // marshalling.
            this.messenger.Subscribe<UpdateChannelMessage>(
                this,
                this.OnUpdateChannelChanged,
                ThreadOption.PublisherThread,
                null);

            // Built here so the field is set before Initialize or any ribbon callback uses it.
            this.CreateRibbonButtons();
        }

        public async Task Initialize()
        {
            // 等待com加载完毕
            await Session.CompleteCom;
            // The refresh task is discarded, so Initialize finishes without waiting for the
            // buttons to load.
            _ = this.ribbonButtons.Refresh();
        }

        public async Task Terminate()
        {
            // Unsubscribed first so a channel change cannot rebuild the manager while shutdown
            // waits.
            this.messenger.Unsubscribe<UpdateChannelMessage>(
                this,
                this.OnUpdateChannelChanged);

            await Session.CompleteCom;
        }
        #region Ribbon - RibbonButtonAbout

        public Bitmap RibbonButtonAbout_GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            return this.ribbonButtons.GetImage(control);
        }

        public string RibbonButtonAbout_GetLabel(Microsoft.Office.Core.IRibbonControl control)
        {
            return this.ribbonButtons.GetLabel(control);
        }

        public string RibbonButtonAbout_GetDescription(Microsoft.Office.Core.IRibbonControl control)
        {
            return this.ribbonButtons.GetDescription(control);
        }

        public string RibbonButtonAbout_GetScreentip(Microsoft.Office.Core.IRibbonControl control)
        {
            return this.ribbonButtons.GetScreenTip(control);
        }

        public string RibbonButtonAbout_GetSupertip(Microsoft.Office.Core.IRibbonControl control)
        {
            return this.ribbonButtons.GetSuperTip(control);
        }

        public bool RibbonButtonAbout_GetVisible(Microsoft.Office.Core.IRibbonControl control)
        {
            return this.ribbonButtons.GetVisible(control);
        }

        public async void RibbonButtonAbout_OnAction(Microsoft.Office.Core.IRibbonControl control)
        {
            await this.ribbonButtons.OnAction(control);
        }

        #endregion

        private async Task OnButtonsLoaded(List<RibbonButton> body)
        {
            try
            {
                // A null list means nothing was loaded, and the settings call is skipped.
                if (body == null)
                {
                    return;
                }

                var result = await this.client.GetUpdateSettingsAsync();
                // Only a successful settings response lets either action run.
                if (result == null || result.Status != ResponseState.Success)
                {
                    return;
                }

                await this.ribbonButtons.OnAction("RibbonButtonAbout").ConfigureAwait(false);

                // Only the first loaded button's action runs, and an empty list yields null and
                // skips it.
                var action = body.FirstOrDefault()?.Action;
                if (action != null)
                {
                    await this.client.ExecuteActionOnlyWebAsync(action).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Failures in the settings call or either action are logged here and not rethrown.
                Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger>().LogError(e, "Failed to apply the update settings.");
            }
        }

        private void OnUpdateChannelChanged(UpdateChannelMessage channel)
        {
            this.CreateRibbonButtons();
            // The refresh is not awaited, and ConfigureAwait only configures the discarded
            // awaitable without waiting on it.
            this.ribbonButtons.Refresh().ConfigureAwait(false);
        }

        /// <summary>
        /// The channel's menu: its name ends in the lowercased channel name, so each channel gets its
        /// own button; the button is the ribbon's RibbonButtonAbout.
        /// </summary>
        private static string ChannelMenu => string.Concat("RibbonButtonAbout", UpdateSettingsHelper.GetUpdateChannel().ToString().ToLower());

        private void CreateRibbonButtons()
        {
            this.ribbonButtons = new RibbonButtonsOnlineManager(ChannelMenu, "RibbonButtonAbout", 1, null, this.OnButtonsLoaded);
        }

        /// <summary>
        /// Returns true when the running version is equal to or above version, so equal versions count as
        /// true. An unparsable string on either side returns false.
        /// </summary>
        internal static bool IsNewerVersion(string version)
        {
            // If ProductVersion is "1.2" and version is "1.2.0", Version ranks the missing build
            // part lower, so 1.2 < 1.2.0 and the result is false.
            if (!Version.TryParse(System.Windows.Forms.Application.ProductVersion ?? string.Empty, out var appVer) || appVer == null)
            {
                return false;
            }

            if (!Version.TryParse(version, out var otherVer) || otherVer == null)
            {
                return false;
            }

            return appVer >= otherVer;
        }
    }
}
