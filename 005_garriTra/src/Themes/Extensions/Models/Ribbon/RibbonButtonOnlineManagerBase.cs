using System;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Action = garriTra.Models.Client.Session.Action;
using IRibbonControl = Microsoft.Office.Core.IRibbonControl;
using IRibbonUI = AddinExpress.MSO.IRibbonUI;

namespace garriTra.Themes.Extensions.Models.Ribbon
{
    /// <summary>
    /// Ribbon buttons whose content comes from the product's web service: Refresh fetches the
    /// data at the uri through IClient, hands it to the subclass and makes the ribbon read the
    /// controls again; a click runs the button's action through IClient.
    /// </summary>
    public abstract record RibbonButtonOnlineManagerBase<T>
    {
        private readonly string _uri;

        protected RibbonButtonOnlineManagerBase(string uri)
        {
            _uri = uri;
        }

        public string Uri => _uri;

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
        /// Takes the data of the last successful request.
        /// </summary>
        protected abstract Task HandleRefresh(T data);

        /// <summary>
        /// A failed request is only logged; the buttons keep their last content (hidden before the
        /// first success).
        /// </summary>
        public async Task Refresh()
        {
            try
            {
                if (!MvvmCross.Mvx.IoCProvider.TryResolve(out IClient client))
                {
                    return;
                }

                var response = await client.Request<Response<T>>(HttpMethod.Get, _uri).ConfigureAwait(true);
                await HandleRefresh(response.Body).ConfigureAwait(true);
            }
            catch (Exception e)
            {
                if (MvvmCross.Mvx.IoCProvider.TryResolve(out ILogger logger))
                {
                    logger.LogError(e, "Refresh online ribbon buttons failed: " + _uri);
                }
            }

            if (MvvmCross.Mvx.IoCProvider.TryResolve(out IAddin addin) && addin.Ribbon != null)
            {
                HandleInvalidate(addin.Ribbon);
            }
        }

        protected async Task HandleAction(Action action)
        {
            if (action != null && MvvmCross.Mvx.IoCProvider.TryResolve(out IClient client))
            {
                await client.HandleAction(action).ConfigureAwait(true);
            }
        }
    }
}
