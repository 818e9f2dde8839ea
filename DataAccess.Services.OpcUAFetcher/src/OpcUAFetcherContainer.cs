/*
 * Builds an in-memory tree from an OPC UA server's address space, starting at the root folder, and
 * flattens it on request. Fetch makes one top-level group per child reference of the root, and
 * each group's constructor then browses further down. The whole tree is therefore built during
 * Fetch. GetVariables and GetBindings only read that tree, so they return empty lists until Fetch
 * has run.
 */
using DataAccess.OpcUA.OpcUAClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DataAccess.Services.OpcUAFetcher
{
    public sealed class OpcUAFetcherContainer
    {
        private OpcUAClientConnection _client;
        public List<OpcUAFetcherGroup> Groups { get; private set; }

        public OpcUAFetcherContainer(OpcUAClientConnection client)
        {
            _client = client;
            Groups = new List<OpcUAFetcherGroup>();
        }

        /// <summary>
        /// Groups is not cleared first, so a second call appends a second copy of every top-level
        /// group.
        /// </summary>
        public void Fetch()
        {
            var branch = _client.GetBranch(Opc.Ua.ObjectIds.RootFolder);
            if (branch != null)
            {
                foreach (var group in branch)
                {
                    var newGroup = new OpcUAFetcherGroup(group, _client, null, this);
                    Groups.Add(newGroup);
                }
            }
        }

        public async Task FetchAsync()
        {
            // Runs the blocking Fetch on a thread-pool task so that callers can await it.
            await Task.Factory.StartNew(Fetch);
        }

        public List<OpcUAFetcherItem> GetVariables()
        {
            List<OpcUAFetcherItem> variables = new List<OpcUAFetcherItem>();
            foreach (var group in Groups)
            {
                variables.AddRange(group.GetVariables());
            }

            return variables;
        }

        public List<string> GetBindings()
        {
            List<string> bindings = new List<string>();
            foreach (var group in Groups)
            {
                bindings.AddRange(group.GetBindings());
            }

            return bindings;
        }
    }
}
