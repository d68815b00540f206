/*
 * Keeps a map from callback URLs to named-pipe client channels and broadcasts messages to them.
 * Register opens a channel to a URL and stores it. SendMessage pushes to each stored client in
 * turn, then removes those whose push threw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using garriTra.Client.Shared;

namespace garriTra.Client.Server
{
    /// <summary>
    /// Single instance mode makes every call share one _connections map.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ServerService : IServerService
    {
        private readonly Dictionary<string, IClientService> _connections;

        public ServerService()
        {
            _connections = new Dictionary<string, IClientService>();
        }

        public async Task Ping()
        {
            await Task.CompletedTask;
        }

        public async Task Register(string url)
        {
            var client = System.ServiceModel.ChannelFactory<IClientService>.CreateChannel(
                new System.ServiceModel.NetNamedPipeBinding(),
                new System.ServiceModel.EndpointAddress(url));
                
            // Indexer assignment replaces an earlier channel for a duplicate URL instead of
            // throwing.
            _connections[url] = client;
            await Task.CompletedTask;
        }

        public async Task<ResponseContract> SendMessage(string message)
        {
            var deadClients = new List<string>();
            
            // Loops over a copied list of the entries, not the dictionary itself.
            foreach (var kvp in _connections.ToList())
            {
                try
                {
                    await kvp.Value.PushMessage(message);
                }
                catch (Exception)
                {
                    // Client likely disconnected
                    deadClients.Add(kvp.Key);
                }
            }
            
            // Clean up dead clients
            foreach (var deadClient in deadClients)
            {
                _connections.Remove(deadClient);
            }
            
            // Success is returned even when every push failed or no client is registered.
            return ResponseContract.Success;
        }
    }
}
