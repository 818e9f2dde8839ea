/*
 * Builds one folder of the browsed tree by recursion: the constructor asks the server for the
 * element's child folders and tags and wraps each one, so a folder's whole subtree is loaded as
 * soon as it is created. GetVariables flattens that subtree into one list of tags, and GetGroup
 * turns it into nested OpcServerGroup definitions for the data model.
 */
using System;
using System.Collections.Generic;

using ZENBERA.Shared.OPC;

using Opc.Da;

namespace ZENBERA.Shared.Structure.Services.OpcFetcher {
    public sealed class OpcFetcherGroup : OpcFetcherBaseItem {
        public List<OpcFetcherGroup> Groups { get; private set; }
        public List<OpcFetcherItem> Items { get; private set; }

        public OpcFetcherGroup(BrowseElement opcElement, OpcServer server, OpcFetcherGroup owner, OpcFetcherStructure fetcherStructure) : base(opcElement.Name, owner, fetcherStructure) {
            Groups = new List<OpcFetcherGroup>();
            Items = new List<OpcFetcherItem>();

            // Elements without children skip both browse calls, which leaves Groups and Items
            // empty rather than null.
            if (opcElement.HasChildren) {

                var groups = OpcBrowser.GetGroups(server.Instance, opcElement);
                if (groups != null) {
                    foreach (var group in groups) {
                        var newGroup = new OpcFetcherGroup(group, server, this, fetcherStructure);
                        Groups.Add(newGroup);
                    }
                }

                var variables = OpcBrowser.GetVariables(server.Instance, opcElement);
                if (variables != null) {
                    foreach (var variable in variables) {
                        var newVariable = new OpcFetcherItem(variable, this, fetcherStructure);
                        Items.Add(newVariable);
                    }
                }
            }
        }

        public List<OpcFetcherItem> GetVariables() {
            List<OpcFetcherItem> variables = new List<OpcFetcherItem>();
            foreach (var item in Items) {
                variables.Add(item);
            }

            // The order is depth-first: this folder's own tags come before its subfolders' tags,
            // so tag a1 with subfolder B holding b1 gives [a1, b1].
            foreach (var group in Groups) {
                variables.AddRange(group.GetVariables());
            }

            return variables;
        }

        public OpcServerGroup GetGroup(OpcServerGroup owner) {
            OpcServerGroup group = new OpcServerGroup();
            owner.CopyTo(group);
            group.Name = Name;

            foreach (var variable in Items) {
                group.Items.Add(variable.Variable);
            }
            foreach (var subGroup in Groups) {
                // Every nested level copies its settings from the same owner passed in at the top,
                // not from the group built on the level above.
                group.Groups.Add(subGroup.GetGroup(owner));
            }
            return group;
        }
    }
}
