/*
 * Every certificate error reported to the browser disposes the supplied callback and returns true,
 * replacing the default handling of that request.
 */
using CefSharp;
using CefSharp.Handler;

namespace garriTra.Client.WebBrowser.ViewModels
{
    public class RequestHandler : DefaultRequestHandler
    {
        /// <summary>
        /// On the certificate error.
        /// </summary>
        /// <returns>True</returns>
        public override bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode,
            string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            callback.Dispose();
            return true;
        }
    }
}
