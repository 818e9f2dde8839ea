/*
 * Represents one node of the browsed address space and builds its whole subtree in the
 * constructor. References returned by GetBranch become nested groups and those returned by
 * GetVariables become items, so creating a group browses the server recursively down to the
 * leaves. Both flattening methods walk depth-first and list a group's own items before those of
 * its subgroups.
 */
using DataAccess.OpcUA.OpcUAClient;
using Opc.Ua;
using System;
using System.Collections.Generic;

namespace DataAccess.Services.OpcUAFetcher
{
    public sealed class OpcUAFetcherGroup : OpcUAFetcherBaseItem
    {
        public List<OpcUAFetcherGroup> Groups { get; private set; }
        public List<OpcUAFetcherItem> Items { get; private set; }

        public OpcUAFetcherGroup(ReferenceDescription groupReference, OpcUAClientConnection client, OpcUAFetcherGroup owner, OpcUAFetcherContainer fetcherStructure) : base(groupReference.DisplayName.Text, owner, fetcherStructure)
        {
            Groups = new List<OpcUAFetcherGroup>();
            Items = new List<OpcUAFetcherItem>();

            // An exception while browsing children is caught and ignored, which leaves Groups
            // empty or partly filled. The variable lookup below still runs.
            try
            {
                var branch = client.GetBranch((NodeId)groupReference.NodeId);
                if (branch != null)
                {
                    foreach (var group in branch)
                    {
                        var newGroup = new OpcUAFetcherGroup(group, client, this, fetcherStructure);
                        Groups.Add(newGroup);
                    }
                }
            }
            catch (Exception)
            {

            }

            // This step has its own try block, so a failure here keeps any subgroups already
            // added.
            try
            {
                var variables = client.GetVariables((NodeId)groupReference.NodeId);
                if (variables != null)
                {
                    foreach (var variable in variables)
                    {
                        var newVariable = new OpcUAFetcherItem(variable, this, fetcherStructure);
                        Items.Add(newVariable);
                    }
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// For example, a group with items A and B and a subgroup holding C yields A, B, C.
        /// </summary>
        public List<OpcUAFetcherItem> GetVariables()
        {
            List<OpcUAFetcherItem> variables = new List<OpcUAFetcherItem>();
            foreach (var item in Items)
            {
                variables.Add(item);
            }

            foreach (var item in Groups)
            {
                variables.AddRange(item.GetVariables());
            }

            return variables;
        }

        public List<string> GetBindings()
        {
            List<string> bindings = new List<string>();
            foreach (var item in Items)
            {
                // Only the NodeId identifier is formatted, so the namespace index is not part of
                // the string.
                bindings.Add($"{item.ItemReference.NodeId.Identifier}");
            }

            foreach (var item in Groups)
            {
                bindings.AddRange(item.GetBindings());
            }

            return bindings;
        }
    }
}
