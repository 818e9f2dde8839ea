/*
 * Base type for the nodes of the fetched tree: each node keeps a display name, its parent group
 * and the container that owns the whole tree.
 */
namespace DataAccess.Services.OpcUAFetcher
{
    public abstract class OpcUAFetcherBaseItem
    {
        protected OpcUAFetcherContainer _fetcherStructure;
        public string Name { get; set; }
        /// <summary>
        /// This is null for the top-level groups, which the container creates with no owner.
        /// </summary>
        public OpcUAFetcherGroup Owner { get; set; }
        public OpcUAFetcherBaseItem(string name, OpcUAFetcherGroup owner, OpcUAFetcherContainer fetcherStructure)
        {
            Name = name;
            Owner = owner;
            _fetcherStructure = fetcherStructure;
        }
    }
}
