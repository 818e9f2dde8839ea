/*
 * Drives the whole browse: Fetch loads the top-level folders, which load their own subtrees, then
 * asks the server for every tag's data type in a single call and gives each tag a value of that
 * type. GetStructure only converts groups that are already loaded, so it returns an empty list
 * until Fetch has run.
 */
using System.Collections.Generic;
using System.Linq;

using ZENBERA.Shared.Data;
using ZENBERA.Shared.OPC;

using Opc;
using Opc.Da;

namespace ZENBERA.Shared.Structure.Services.OpcFetcher
{
    public sealed class OpcFetcherStructure {
        private OpcServer _server;

        public List<OpcFetcherGroup> Groups { get; private set; }

        public OpcFetcherStructure(OpcServer server) {
            _server = server;
            Groups = new List<OpcFetcherGroup>();
        }

        public void Fetch() {
            var groups = OpcBrowser.GetGroups(_server.Instance, null);
            if (groups != null) {
                foreach (var group in groups) {
                    var newGroup = new OpcFetcherGroup(group, _server, null, this);
                    Groups.Add(newGroup);
                }
            }

            var variables = GetVariables();
            var itemIds = variables.Select(g => g.ItemId).ToArray();
            var types = OpcBrowser.GetItemTypes(_server.Instance, itemIds);

            // Types are matched to tags by position, and the loop stops at the shorter list, so
            // any tags beyond the returned types keep their old value.
            for (int i = 0; i < variables.Count && i < types.Length; i++) {
                OpcItem item = variables[i].Variable;
                item.Binding.TypeValue = types[i].FullName;
                var value = item.Value.NewValueByType(types[i]);
                // A null result keeps the item's existing value, while the type name has already
                // been recorded.
                if (value != null) {
                    item.Value = value;
                }
            }
        }

        public List<OpcFetcherItem> GetVariables() {
            List<OpcFetcherItem> variables = new List<OpcFetcherItem>();
            foreach (var group in Groups) {
                variables.AddRange(group.GetVariables());
            }
            return variables;
        }

        public List<OpcServerGroup> GetStructure(OpcServerGroup owner) {
            return Groups.Select(g => g.GetGroup(owner)).ToList();
        }
    }
}
