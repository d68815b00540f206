/*
 * Hosts the relay service on a fixed named-pipe address and then blocks the main thread for good,
 * so the process serves until something outside ends it.
 */
using System;
using System.ServiceModel;
using System.Threading;
using garriTra.Client.Shared;

namespace garriTra.Client.Server
{
    /// <summary>
    /// 中转服务进程: 在命名管道上提供 <see cref="ServerService"/>, 直到客户端结束本进程
    /// </summary>
    internal static class Program
    {
        private const string Address = "net.pipe://localhost/780B9995-ED7F-4C88-A5B3-BB44CEDA4680";

        private static void Main()
        {
            using (var host = new ServiceHost(typeof(ServerService), new Uri(Address)))
            {
                host.AddServiceEndpoint(typeof(IServerService), new NetNamedPipeBinding(), "");
                host.Open();
                // Sleep never returns, so the using block never reaches its disposal of the host
                // while the process runs.
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
