/*
 * Common base for fetched tree nodes, holding a name, the owning group (null for the root) and the
 * shared fetch state.
 */
namespace ZENBERA.Shared.Structure.Services.Fetcher
{
    public abstract class FetcherBaseItem
    {
        /// <summary>
        /// Shared with every node so all requests are tracked in one place.
        /// </summary>
        protected FetcherStructure _fetcherStructure;

        #region public members

        public string Name { get; set; }

        public FetcherGroup Owner { get; set; }

        #endregion public members

        #region constructor

        public FetcherBaseItem(string name, FetcherGroup owner, FetcherStructure fetcherStructure)
        {
            Name = name;
            Owner = owner;
            _fetcherStructure = fetcherStructure;
        }

        #endregion constructor
    }
}
