/*
 * Holds the name, parent group and shared fetch structure common to every node of the browsed
 * tree; top-level groups get a null owner.
 */
namespace ZENBERA.Shared.Structure.Services.OpcFetcher {
    public abstract class OpcFetcherBaseItem {
        protected OpcFetcherStructure _fetcherStructure;

        public string Name { get; set; }
        public OpcFetcherGroup Owner { get; set; }

        public OpcFetcherBaseItem(string name, OpcFetcherGroup owner, OpcFetcherStructure fetcherStructure) {
            Name = name;
            Owner = owner;
            _fetcherStructure = fetcherStructure;
        }
    }
}
