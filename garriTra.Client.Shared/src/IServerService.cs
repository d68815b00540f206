/*
 * Declares the relay's contract: a client pings it to see it is up, registers its own callback
 * address, then sends messages through it.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace garriTra.Client.Shared
{
    /// <summary>
    /// 消息中转服务: 客户端注册自己的回调地址, 发送的消息广播给所有已注册的客户端
    /// </summary>
    [ServiceContract]
    public interface IServerService
    {
        [OperationContract]
        Task Ping();

        [OperationContract]
        Task Register(string url);

        [OperationContract]
        Task<ResponseContract> SendMessage(string message);
    }
}
