/*
 * Process-wide registry of OpcServer instances keyed first by host and then by class id. Servers
 * are added and removed by that pair and started or stopped singly or all together. ChangeServer
 * moves the bindings of one registered server to a newly created one and starts it.
 */
using System;
using System.Collections.Concurrent;

namespace ZENBERA.Shared.OPC
{
    public static class OpcProvider
    {
        /// <summary>
        /// The outer key is the host string and the inner key the server class id; each pair maps
        /// to at most one server.
        /// </summary>
        private static ConcurrentDictionary<string, ConcurrentDictionary<Guid, OpcServer>> _servers = 
            new ConcurrentDictionary<string, ConcurrentDictionary<Guid, OpcServer>>();

        /// <summary>
        /// Returns null when the pair is already registered, when creating the server throws, or
        /// when another thread adds the same class id first. Only a newly registered server is
        /// returned.
        /// </summary>
        public static OpcServer AddServer(string host, Guid clsId)
        {
            if (!_servers.ContainsKey(host))
                _servers.TryAdd(host, new ConcurrentDictionary<Guid, OpcServer>());

            if (_servers.ContainsKey(host) && _servers.TryGetValue(host, out ConcurrentDictionary<Guid, OpcServer> servers))
                if (!servers.ContainsKey(clsId))
                {
                    try
                    {
                        OpcServer server = new OpcServer(host, clsId);

                        if (servers.TryAdd(clsId, server))
                            return server;
                    }
                    catch
                    {
                        // ignored
                    }
                }
            
            return null;
        }        

        public static OpcServer RemoveServer(string host, Guid clsId)
        {
            if (_servers.ContainsKey(host) && _servers.TryGetValue(host, out ConcurrentDictionary<Guid, OpcServer> servers))
                if (servers.ContainsKey(clsId) && servers.TryRemove(clsId, out OpcServer server))
                {
                    // The removed server is stopped before it is handed back, so its reader tasks
                    // are ended and its connection closed.
                    server.Stop();
                    return server;
                }

            return null;
        }

        public static void ChangeServer(string newHost, Guid newClsId, string existHost, Guid existClsId)
        {
            // If the new pair is already registered, AddServer returns null. The old server is
            // still removed and stopped, but no bindings are copied and nothing is started.
            if (!(newHost.Equals(existHost) && newClsId.Equals(existClsId)))
            {
                OpcServer existServer = RemoveServer(existHost, existClsId);
                OpcServer newServer = AddServer(newHost, newClsId);

                // Bindings are copied before Start because OpcServer.Start is what pushes them
                // into the reader and writer.
                if (!(existServer is null) && !(newServer is null))
                {
                    existServer.SetBindingsTo(newServer);
                    newServer.Start();
                }
                else
                    if (!(newServer is null))
                        newServer.Start();
            }
        }

        public static OpcServer GetServer(string host, Guid clsId)
        {
            if (_servers.ContainsKey(host) && _servers.TryGetValue(host, out ConcurrentDictionary<Guid, OpcServer> servers))
                if (servers.ContainsKey(clsId) && servers.TryGetValue(clsId, out OpcServer server))
                    return server;

            return null;
        }    
        
        public static void Start()
        {
            // Iterates the key snapshots and looks each entry up again, skipping any removed in
            // between.
            foreach (string host in _servers.Keys)
                if (_servers.TryGetValue(host, out ConcurrentDictionary<Guid, OpcServer> servers))
                    foreach (Guid clsid in servers.Keys)
                        if (servers.TryGetValue(clsid, out OpcServer server))
                            server.Start();
        }

        public static void Stop()
        {
            foreach (string host in _servers.Keys)
                if (_servers.TryGetValue(host, out ConcurrentDictionary<Guid, OpcServer> servers))
                    foreach (Guid clsid in servers.Keys)
                        if (servers.TryGetValue(clsid, out OpcServer server))
                            server.Stop();
        }

        public static void Start(string host, Guid clsId)
        {
            OpcServer server = GetServer(host, clsId);
            server?.Start();
        }

        public static void Stop(string host, Guid clsId)
        {
            OpcServer server = GetServer(host, clsId);
            server?.Stop();
        }

        public static void Write(string host, Guid clsId, OpcBinding binding, object value)
        {
            OpcServer server = GetServer(host, clsId);
            // Does nothing when no server is registered for the pair.
            server?.Writer.WriteAsync(binding, value);
        }
    }
}
