/*
 * Builds an Office ribbon account area from a portal model fetched through the client. The ribbon
 * calls the public *_GetVisible, *_GetLabel, *_GetImage and *_OnAction callbacks, and these read
 * the cached models field. RefreshRibbonControls fetches that model, stores it and invalidates the
 * ribbon so every callback is queried again. It runs when the client goes online and after each
 * presentation opens. While the client is not busy, three groups take turns: the account menu
 * (online with rows), the login button (online with an action but no rows) and the offline menu
 * (offline with no model); a loading flag covers fetches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

using MvvmCross;
using MvvmCross.Navigation;

using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;

using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;

namespace garriTra.Client.Account;

[global::garriTra.Models.Plugin.Plugin(101)]
public class Plugin : IPlugin
{
    private readonly IAddin _addin;

    private readonly IClient _client;

    private readonly ILogger _logger;

    /// <summary>
    /// Portal model from the last refresh. It is null before the first fetch, after a failed fetch
    /// and after going offline, and a null model hides both the account menu and the login button.
    /// </summary>
    private RibbonPortalModel models;

    /// <summary>
    /// Read by RibbonButtonLoading_GetVisible; the ribbon sees a change only after the next
    /// InvalidateRibbon.
    /// </summary>
    private bool loadingButtonVisible;

    public Plugin(IAddin addin, ILogger logger, IClient client)
    {
        _addin = addin;

        _logger = logger;

        _client = client;

        _client.IsOnlineChanged += UpdateIsOnline;

        _client.IsBusyChanged += UpdateIsBusy;
    }

    public Task Initialize()
    {
        // Each opened presentation triggers a fresh portal fetch and ribbon update.
        _addin.Application.AfterPresentationOpen += LoadingButton_Refresh;

        return Task.CompletedTask;
    }

    #region Account

    public Task Terminate()
    {
        _addin.Application.AfterPresentationOpen -= LoadingButton_Refresh;

        return Task.CompletedTask;
    }

    private async void LoadingButton_Refresh(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
    {
        await RefreshRibbonControls().ConfigureAwait(false);
    }

    public bool RibbonMenuAccount_GetVisible(IRibbonControl control) => _client.IsOnline && !_client.IsBusy && models?.Rows?.Any() == true;

    public string RibbonMenuAccount_GetContent(IRibbonControl control)
    {
        // Returns null unless Rows is a List<RibbonButton>, even when it holds items.
        if(models?.Rows is not List<RibbonButton> rows)

            return default;

        // Each row is a button of the menu (customUI); its id, "RibbonMenuAccountItem" and the row's
        // index, takes its callbacks to the RibbonMenuAccountItem_* methods below.
        var prefix = string.Concat("<button tag=\"", GetType().Name, "\"");

        var items = string.Join(string.Empty, rows.Select((a, index) =>
            prefix + string.Format(" {0}=\"RibbonMenuAccountItem{1}\" getLabel=\"GetLabel\" getImage=\"GetImage\" getDescription=\"GetDescription\" getScreentip=\"GetScreentip\" getSupertip=\"GetSupertip\" onAction=\"OnAction\" />", "id", index)));

        // Wraps the generated buttons in a customUI menu element; with rows A and B the result
        // holds two buttons with ids RibbonMenuAccountItem0 and RibbonMenuAccountItem1.
        return string.Concat(
            """
            <menu xmlns="http://schemas.microsoft.com/office/2009/07/customui" itemSize="large">
            """, items, """
            </menu>
            """);
    }

    public Bitmap RibbonMenuAccount_GetImage(IRibbonControl control) => models?.Action?.Image;

    /// <summary>
    /// Labels over 8 characters are cut to 8 and padded with 8 non-breaking spaces (0xA0, count
    /// 0+2+6); "Subscription" becomes "Subscrip" followed by 8 of them. Shorter labels pass through
    /// unchanged.
    /// </summary>
    public string RibbonMenuAccount_GetLabel(IRibbonControl control) => models?.Action?.Label is string label
        ? label.Length > 8
        ? label.Substring(0, 8) + string.Concat(Enumerable.Repeat(((char)0xA0).ToString(), 0x0
            + 0x2
            + 0x6))
        : label : default;

    public string RibbonMenuAccount_GetScreentip(IRibbonControl control) => models?.Action?.Screentip;

    public string RibbonMenuAccount_GetSupertip(IRibbonControl control) => models?.Action?.Supertip;

    /// <summary>
    /// Hands the ribbon a new Bitmap copy on each call, so the model's own image stays with models.
    /// </summary>
    public Bitmap RibbonMenuAccountItem_GetImage(IRibbonControl control) => GetRibbonButton(control) is RibbonButton model
        ? model.Image is Bitmap image
        ? new Bitmap(image) : default : default;

    public string RibbonMenuAccountItem_GetLabel(IRibbonControl control) => GetRibbonButton(control) is RibbonButton model
        ? model.Label : default;

    public string RibbonMenuAccountItem_GetDescription(IRibbonControl control) => GetRibbonButton(control) is RibbonButton model
        ? model.Description : default;

    public string RibbonMenuAccountItem_GetScreentip(IRibbonControl control) => GetRibbonButton(control) is RibbonButton model
        ? model.Screentip : default;

    public string RibbonMenuAccountItem_GetSupertip(IRibbonControl control) => GetRibbonButton(control) is RibbonButton model
        ? model.Supertip : default;

    public void RibbonMenuAccountItem_OnAction(IRibbonControl control)
    {
        if(GetRibbonButton(control) is not RibbonButton model)

            return;

        // The OpenUrl task is discarded, not awaited, so this catch covers only exceptions thrown
        // while starting the call.
        try
        {
            _ = _client.OpenUrl(model.Url).ConfigureAwait(false);
        }
        catch(Exception ex)
        {
            _logger.LogError(ex, $"Ignored error while invoking ribbon portal button");
        }
    }

    private RibbonButton GetRibbonButton(IRibbonControl control)
    {
        // Item ids are built as "RibbonMenuAccountItem" plus the row index in
        // RibbonMenuAccount_GetContent, so the suffix maps straight back to a row; an id without a
        // numeric suffix makes int.Parse throw.
        var index = int.Parse(control.Id.Substring("RibbonMenuAccountItem".Length));

        return models?.Rows?.ElementAtOrDefault(index);
    }

    /// <summary>
    /// Sets the loading flag, replaces models with the fetched portal or null on any exception,
    /// clears the flag and then invalidates. The ribbon therefore re-reads visibility only after
    /// the fetch has settled.
    /// </summary>
    public async Task RefreshRibbonControls()
    {
        // reset state

        ShowLoadingButton();

        try
        {
            models = await _client.GetRibbonPortal().ConfigureAwait(false);
        }
        catch(Exception ex)
        {
            models = default;

            _logger.LogError(ex, $"Error refreshing plugin ribbon controls");
        }

        // clean up
        HideLoadingButton();

        // invalidate ribbon

        InvalidateRibbon();
    }

    /// <summary>
    /// Invalidate makes the ribbon call every get* callback again; nothing happens while the add-in
    /// has no ribbon UI.
    /// </summary>
    private void InvalidateRibbon()
    {
        if(_addin.RibbonUI is not AddinExpress.MSO.IRibbonUI ribbonUI)

            return;

        ribbonUI.Invalidate();
    }

    public bool RibbonButtonLoading_GetVisible(IRibbonControl control) => loadingButtonVisible;

    private void ShowLoadingButton() => loadingButtonVisible = true;

    private void HideLoadingButton() => loadingButtonVisible = false;

    #endregion

    #region Login

    /// <summary>
    /// Shown only when an action exists and no rows do, so it never shows together with the account
    /// menu.
    /// </summary>
    public bool RibbonButtonLogin_GetVisible(IRibbonControl control) => _client.IsOnline && !_client.IsBusy
        && models?.Action is RibbonButton && models.Rows?.Any() != true;

    public Bitmap RibbonButtonLogin_GetImage(IRibbonControl control) => models?.Action?.Image is Bitmap image
        ? new Bitmap(image) : default;

    public string RibbonButtonLogin_GetLabel(IRibbonControl control) => models?.Action?.Label;

    public string RibbonButtonLogin_GetDescription(IRibbonControl control) => models?.Action?.Description;

    public string RibbonButtonLogin_GetScreentip(IRibbonControl control) => models?.Action?.Screentip;

    public string RibbonButtonLogin_GetSupertip(IRibbonControl control) => models?.Action?.Supertip;

    /// <summary>
    /// Returns when no model has been fetched; otherwise opens the URL of the portal's action
    /// button.
    /// </summary>
    public async void RibbonButtonLogin_OnAction(IRibbonControl control)
    {
        if(models is null)

            return;

        await _client.OpenUrl(models.Action.Url);
    }

    #endregion

    #region Connect

    /// <summary>
    /// Offline menu needs both an offline client and no model, which UpdateIsOnline clears when the
    /// client drops offline.
    /// </summary>
    public bool RibbonMenuOffline_GetVisible(IRibbonControl control) => !_client.IsOnline && !_client.IsBusy && models is null;

    /// <summary>
    /// Login is awaited before Connect, so Connect starts only after Login has completed.
    /// </summary>
    public async void RibbonButtonConnect_OnAction(IRibbonControl control)
    {
        await _client.Login();

        await _client.Connect();
    }

    #endregion

    #region Offline

    /// <summary>
    /// Going online starts a refresh without awaiting it. Going offline drops the model and
    /// invalidates so the offline menu can appear, and it keeps the loading flag when the client is
    /// still busy.
    /// </summary>
    private void UpdateIsOnline(object sender, Models.Event.EventArgs<bool> e)
    {
        if(e.Value)
        {
            _ = RefreshRibbonControls().ConfigureAwait(false);

            return;
        }

        if(!_client.IsBusy)

            HideLoadingButton();

        models = default;

        InvalidateRibbon();
    }

    /// <summary>
    /// Only sets the flag on true; it is cleared by RefreshRibbonControls or by going offline while
    /// not busy.
    /// </summary>
    private void UpdateIsBusy(object sender, Models.Event.EventArgs<bool> e)
    {
        if(e.Value)

            ShowLoadingButton();
    }

    public async void RibbonButtonOffline_OnAction(IRibbonControl control)
    {
        // Resolves the MvvmCross navigation service from the IoC container and navigates to
        // "Client.PlayPageModel" with default parameters.
        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate("Client.PlayPageModel", default, default);
    }

    #endregion
}
