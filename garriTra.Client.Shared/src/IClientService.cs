/*
 * Declares the duplex callback contract on the add-in's side: other processes call these
 * operations to hand over messages and report the browser window's navigation state and title.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace garriTra.Client.Shared
{
    /// <summary>
    /// 加载项一侧的回调服务: 接收中转的消息和浏览器窗口的状态
    /// </summary>
    [ServiceContract]
    public interface IClientService
    {
        [OperationContract]
        Task PushMessage(string body);

        [OperationContract]
        Task PullMessage();

        [OperationContract]
        void OpenInSystemWebBrowser(string url);

        /// <summary>
        /// All four navigation flags arrive in one call, so a single refresh carries the whole
        /// state.
        /// </summary>
        [OperationContract]
        Task RefreshLoadingState(bool isLoading, bool canGoBack, bool canGoForward, bool canReload);

        [OperationContract]
        Task RefreshTitle(string title);
    }
}
