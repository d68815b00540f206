/*
 * Declares the browser process's contract, which embeds its window under a parent handle and
 * navigates it; IClientService is the callback contract, so only a duplex channel can carry those
 * callbacks.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace garriTra.Client.Shared
{
    /// <summary>
    /// 浏览器进程的服务: 嵌入窗口并导航, 回调到 <see cref="IClientService"/>
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IClientService))]
    public interface IWebBrowserService
    {
        [OperationContract]
        Task Ping();

        [OperationContract]
        Task SetProxy(string proxy);

        /// <summary>
        /// parent is a native window handle, which only means something on the same machine.
        /// </summary>
        [OperationContract]
        Task ShowWindow(IntPtr parent, string url);

        [OperationContract]
        Task HideWindow();

        [OperationContract]
        Task GoBack();

        [OperationContract]
        Task GoForward();

        [OperationContract]
        Task Reload(bool force);

        [OperationContract]
        Task ShowDevTools();
    }
}
