namespace ZENBERA.Shared.Search.Interfaces
{
    /// <summary>
    /// Collects the nodes that match a search.
    /// </summary>
    public interface ISearchResultCollection
    {
        void Add(ISelectable item);
    }
}
