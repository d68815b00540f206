using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using Microsoft.Extensions.Logging;
using IRibbonControl = Microsoft.Office.Core.IRibbonControl;
using IRibbonUI = AddinExpress.MSO.IRibbonUI;

namespace garriTra.Themes.Extensions.Models.Ribbon
{
    /// <summary>
    /// 在线按钮管理：Refresh fetches the button data of Uri from the web service (IClient), hands
    /// it to HandleRefresh, where the manager maps it onto its ribbon controls, and then
    /// invalidates those controls so the ribbon asks for them again. A failed fetch leaves no data,
    /// so the controls hide.
    /// </summary>
    public abstract record RibbonButtonOnlineManagerBase<T>
    {
        protected RibbonButtonOnlineManagerBase(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }

        /// <summary>
        /// The data of the last Refresh; default until one has succeeded.
        /// </summary>
        public T Data { get; private set; }

        /// <summary>
        /// Opens a button's page where the manager's owner wants it; unset, the client opens it in
        /// the system browser.
        /// </summary>
        public Func<RibbonButton, Task> OpenPage { get; init; }

        public abstract Bitmap GetImage(IRibbonControl control);

        public abstract string GetLabel(IRibbonControl control);

        public abstract string GetScreenTip(IRibbonControl control);

        public abstract string GetDescription(IRibbonControl control);

        public abstract string GetSuperTip(IRibbonControl control);

        public abstract bool GetVisible(IRibbonControl control);

        public abstract Task OnAction(IRibbonControl control);

        public abstract Task OnAction(string controlId);

        protected abstract void HandleInvalidate(IRibbonUI ribbon);

        /// <summary>
        /// Maps freshly loaded data onto the manager's controls; data is default after a failed
        /// fetch.
        /// </summary>
        protected virtual Task HandleRefresh(T data) => Task.CompletedTask;

        public async Task Refresh()
        {
            var data = default(T);
            try
            {
                var client = MvvmCross.Mvx.IoCProvider.Resolve<IClient>();
                var response = await client.Request<Response<T>>(HttpMethod.Get, Uri).ConfigureAwait(false);
                data = response.Body;
            }
            catch (Exception e)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<ILogger>().LogError(e, $"Failed to load the ribbon buttons of {Uri}");
            }

            Data = data;
            await HandleRefresh(data).ConfigureAwait(false);

            // Without a ribbon yet there is nothing to redraw; the ribbon asks for the controls
            // when it is first shown.
            if (MvvmCross.Mvx.IoCProvider.TryResolve<IAddin>(out var addin) && addin?.RibbonUI is IRibbonUI ribbon)
            {
                HandleInvalidate(ribbon);
            }
        }

        /// <summary>
        /// Runs the loaded button with this token: its action through the client, or, when it has
        /// none, its URL (through OpenPage when set). An unknown token, or no client, does nothing.
        /// </summary>
        protected async Task HandleAction(string token)
        {
            var button = (Data as IEnumerable<RibbonButton>)?.FirstOrDefault(b => b is not null && b.Token == token);
            if (button is null || !MvvmCross.Mvx.IoCProvider.TryResolve<IClient>(out var client))
            {
                return;
            }

            if (button.Action is not null)
            {
                await client.HandleAction(button.Action).ConfigureAwait(false);
            }
            else if (!string.IsNullOrEmpty(button.Url))
            {
                await (OpenPage?.Invoke(button) ?? client.OpenUrl(button.Url)).ConfigureAwait(false);
            }
        }
    }
}
