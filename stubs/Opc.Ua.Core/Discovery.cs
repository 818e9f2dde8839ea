/*
 * Stand-in for OPC UA discovery: the local discovery server of a host lists the in-memory servers
 * (InMemoryServer) running in this process whose URL names that host, whatever the port; each is
 * described by its namespace URI and reached at its URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Opc.Ua
{
    public sealed class StringCollection : List<string> { }

    public sealed class ApplicationDescription
    {
        public LocalizedText ApplicationName { get; set; }
        public StringCollection DiscoveryUrls { get; set; } = new StringCollection();
    }

    public sealed class ApplicationDescriptionCollection : List<ApplicationDescription> { }

    public sealed class DiscoveryClient : IDisposable
    {
        private readonly Uri _discoveryUrl;

        private DiscoveryClient(Uri discoveryUrl)
        {
            _discoveryUrl = discoveryUrl;
        }

        public static DiscoveryClient Create(Uri discoveryUrl) => new DiscoveryClient(discoveryUrl);

        /// <summary>The servers of the host; with server URIs given, only those whose namespace URI is among them.</summary>
        public ApplicationDescriptionCollection FindServers(StringCollection serverUris)
        {
            var servers = new ApplicationDescriptionCollection();
            foreach (InMemoryServer server in InMemoryServer.Running.Where(server =>
                         Uri.TryCreate(server.Url, UriKind.Absolute, out Uri url) &&
                         string.Equals(url.Host, _discoveryUrl.Host, StringComparison.OrdinalIgnoreCase) &&
                         (serverUris == null || serverUris.Contains(server.NamespaceUris[1]))))
            {
                servers.Add(new ApplicationDescription
                {
                    ApplicationName = new LocalizedText(server.NamespaceUris[1]),
                    DiscoveryUrls = { server.Url }
                });
            }

            return servers;
        }

        public void Dispose()
        {
        }
    }
}
