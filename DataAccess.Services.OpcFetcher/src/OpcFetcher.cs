using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DataAccess.OpcClient;
using Opc;
using Opc.Da;

namespace DataAccess.Services.OpcFetcher
{
    /// <summary>
    /// Base Fetcher for Group and Item Browser Element nodes
    /// </summary>
    public abstract class OpcFetcherBaseItem
    {
        protected OpcFetcherContainer _fetcherStructure;

        /// <summary>
        /// Name of node Browser Element
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Owner node Browser Element
        /// </summary>
        public OpcFetcherGroup Owner { get; set; }

        public OpcFetcherBaseItem(string name, OpcFetcherGroup owner, OpcFetcherContainer fetcherStructure)
        {
            Name = name;
            Owner = owner;
            _fetcherStructure = fetcherStructure;
        }
    }

    /// <summary>
    /// Container Fetcher. Main control class of fetched variables from server
    /// </summary>
    public sealed class OpcFetcherContainer
    {
        private OpcClientConnection _client;

        /// <summary>
        /// Browser Element Groups list
        /// </summary>
        public List<OpcFetcherGroup> Groups { get; private set; }

        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="client">Client connection to server</param>
        public OpcFetcherContainer(OpcClientConnection client)
        {
            _client = client;
            Groups = new List<OpcFetcherGroup>();
        }

        /// <summary>
        /// Fetch variables from server in sync mode
        /// </summary>
        public void Fetch()
        {
            var browseElements = _client.GetGroups(null);
            if (browseElements != null)
            {
                foreach (var browseElementItem in browseElements)
                {
                    var group = new OpcFetcherGroup(browseElementItem, _client, null, this);
                    Groups.Add(group);
                }
            }
        }

        /// <summary>
        /// Fetch variables from server in async mode
        /// </summary>
        public async Task FetchAsync()
        {
            await Task.Factory.StartNew(Fetch);
        }

        /// <summary>
        /// Get list of variables
        /// </summary>
        public List<OpcFetcherItem> GetVariables()
        {
            var cVariables = new List<OpcFetcherItem>();

            foreach (var opcFetcherGroup in Groups)
            {
                cVariables.AddRange(opcFetcherGroup.GetVariables());
            }

            return cVariables;
        }

        /// <summary>
        /// Get list of bindings
        /// </summary>
        public List<string> GetBindings()
        {
            var cBindings = new List<string>();

            foreach (var opcFetcherGroup in Groups)
            {
                cBindings.AddRange(opcFetcherGroup.GetBindings());
            }

            return cBindings;
        }
    }

    /// <summary>
    /// Group of variables in Browser Element. Can contain childs in Groups and Items properties
    /// </summary>
    public sealed class OpcFetcherGroup : OpcFetcherBaseItem
    {
        /// <summary>
        /// Groups list
        /// </summary>
        public List<OpcFetcherGroup> Groups { get; private set; }

        /// <summary>
        /// Variables list
        /// </summary>
        public List<OpcFetcherItem> Items { get; private set; }

        public OpcFetcherGroup(BrowseElement opcElement, OpcClientConnection client, OpcFetcherGroup owner,
            OpcFetcherContainer fetcherStructure) : base(opcElement.Name, owner, fetcherStructure)
        {
            Groups = new List<OpcFetcherGroup>();
            Items = new List<OpcFetcherItem>();

            if (opcElement.HasChildren)
            {
                var fetchedGroups = client.GetGroups(opcElement);
                if (fetchedGroups != null)
                {
                    foreach (var element in fetchedGroups)
                    {
                        var group = new OpcFetcherGroup(element, client, this, fetcherStructure);
                        Groups.Add(group);
                    }
                }

                var variables = client.GetVariables(opcElement);
                if (variables != null)
                {
                    foreach (var variableElement in variables)
                    {
                        var opcFetcherItem = new OpcFetcherItem(variableElement, this, fetcherStructure);
                        Items.Add(opcFetcherItem);
                    }
                }
            }
        }

        /// <summary>
        /// Get list of variables
        /// </summary>
        public List<OpcFetcherItem> GetVariables()
        {
            var cVariables = new List<OpcFetcherItem>();

            foreach (var opcFetcherItem in Items)
            {
                cVariables.Add(opcFetcherItem);
            }

            foreach (var opcFetcherGroup in Groups)
            {
                cVariables.AddRange(opcFetcherGroup.GetVariables());
            }

            return cVariables;
        }

        /// <summary>
        /// Get list of bindings
        /// </summary>
        public List<string> GetBindings()
        {
            var cBindings = new List<string>();

            foreach (var opcFetcherItem in Items)
            {
                cBindings.Add(opcFetcherItem.ItemId.ItemName);
            }

            foreach (var opcFetcherGroup in Groups)
            {
                cBindings.AddRange(opcFetcherGroup.GetBindings());
            }

            return cBindings;
        }
    }

    /// <summary>
    /// Variable of some group in Group Browser Element
    /// </summary>
    public sealed class OpcFetcherItem : OpcFetcherBaseItem
    {
        private BrowseElement _opcElement;
        private ItemIdentifier _itemId;

        /// <summary>
        /// Property of BrowseElement
        /// </summary>
        public BrowseElement OpcElement
        {
            get { return _opcElement; }
        }

        /// <summary>
        /// ItemIdentifier element
        /// </summary>
        public ItemIdentifier ItemId
        {
            get { return _itemId; }
        }

        /// <summary>
        /// Constructor of OpcFetcherItem
        /// </summary>
        /// <param name="opcElement">BrowseElement item of server</param>
        /// <param name="owner">Owner OpcFetcherGroup</param>
        /// <param name="fetcherStructure">OpcFetcherContainer</param>
        public OpcFetcherItem(BrowseElement opcElement, OpcFetcherGroup owner, OpcFetcherContainer fetcherStructure)
            : base(opcElement.Name, owner, fetcherStructure)
        {
            _opcElement = opcElement;
            _itemId = new ItemIdentifier(_opcElement.ItemPath, _opcElement.ItemName);
        }
    }
}
